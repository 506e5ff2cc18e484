namespace SystemFramework.Helper.DataAccess
{
	/// <summary>
	/// SQL语句字符串辅助
	/// </summary>
	public class SQLStrBuilder
	{
		/// <summary>
		/// 过滤SQL语句中的字符串：单引号转义，防止SQL攻击
		/// </summary>
		public static string SQLFilter(string pStr)
		{
			if (pStr == null)
				return null;
			return pStr.Replace("'", "''");
		}
	}
}
