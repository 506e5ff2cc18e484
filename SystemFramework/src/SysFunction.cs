/*
 * Shared helpers for number parsing, text cutting, alert scripts, quote escaping and password
 * hashing. HashPassword and CheckPassword share the private salted hash, which is stored as
 * "PBKDF2$salt$hash".
 */
using System;
using System.Security.Cryptography;
using SystemFramework.Helper.DataAccess;

namespace SystemFramework
{
	/// <summary>
	/// 系统公用函数
	/// </summary>
	public class SysFunction
	{
		/// <summary>
		/// 转换为整数，空值或非数字时返回0
		/// </summary>
		public static int IntParse(object pValue)
		{
			int result;
			// Example: "12" gives 12, while "abc", null and "1.5" each give 0.
			if (pValue == null || !int.TryParse(pValue.ToString(), out result))
				return 0;
			return result;
		}

		/// <summary>
		/// 截取文本
		/// </summary>
		/// <param name="pText">文本</param>
		/// <param name="pLength">最大长度</param>
		/// <param name="pAddDots">截断时是否加上"..."</param>
		public static string CutText(string pText, int pLength, bool pAddDots)
		{
			if (pText == null || pText.Length <= pLength)
				return pText;
			// Example: ("abcdef", 3, true) gives "abc...", so with dots the result can be pLength
			// + 3 characters long.
			return pText.Substring(0, pLength) + (pAddDots ? "..." : "");
		}

		/// <summary>
		/// 生成弹出提示信息的脚本
		/// </summary>
		public static string FormateScriptMessage(string pMessage)
		{
			return "<script language=javascript>alert('" + pMessage + "');</script>";
		}

		/// <summary>
		/// 生成弹出提示信息后转到指定地址的脚本
		/// </summary>
		public static string FormateScriptMessage(string pMessage, string pUrl)
		{
			return "<script language=javascript>alert('" + pMessage + "');window.location.href='" + pUrl + "';</script>";
		}

		/// <summary>
		/// 过滤SQL语句中的字符串
		/// </summary>
		public static string SQLFilter(string pStr)
		{
			return SQLStrBuilder.SQLFilter(pStr);
		}

		/// <summary>
		/// 密码的加盐散列（PBKDF2），保存为"PBKDF2$盐$散列"
		/// </summary>
		public static string HashPassword(string pPassword)
		{
			byte[] salt = new byte[16];
			new RNGCryptoServiceProvider().GetBytes(salt);
			return HashPassword(pPassword, salt);
		}

		/// <summary>
		/// 检查密码是否与保存的散列相符；未散列保存的旧密码按原文比较
		/// </summary>
		public static bool CheckPassword(string pPassword, string pSavedPassword)
		{
			string[] parts = pSavedPassword.Split('$');
			// A saved value that is not three $-separated parts led by PBKDF2 is compared as plain
			// text. Otherwise the password is rehashed with the stored salt and the whole strings
			// are compared.
			if (parts.Length != 3 || parts[0] != "PBKDF2")
				return pPassword == pSavedPassword;
			return HashPassword(pPassword, Convert.FromBase64String(parts[1])) == pSavedPassword;
		}

		private static string HashPassword(string pPassword, byte[] pSalt)
		{
			// PBKDF2 with SHA-256, 10000 iterations and 32 output bytes. The 16-byte salt encodes
			// to 24 Base64 characters and the hash to 44.
			byte[] hash = new Rfc2898DeriveBytes(pPassword, pSalt, 10000, HashAlgorithmName.SHA256).GetBytes(32);
			return "PBKDF2$" + Convert.ToBase64String(pSalt) + "$" + Convert.ToBase64String(hash);
		}
	}
}
