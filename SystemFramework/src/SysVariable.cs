using System.Web;

namespace SystemFramework
{
	/// <summary>
	/// 系统变量：当前请求的上下文信息。
	/// </summary>
	public class SysVariable
	{
		/// <summary>
		/// 当前的 HttpContext
		/// </summary>
		public static HttpContext CurrentContext
		{
			get {return HttpContext.Current;}
		}

		/// <summary>
		/// 当前请求的地址
		/// </summary>
		public static string CurrentUrl
		{
			get {return HttpContext.Current.Request.Url.ToString();}
		}

		/// <summary>
		/// 客户端的IP地址
		/// </summary>
		public static string UserHostAddress
		{
			get {return HttpContext.Current.Request.UserHostAddress;}
		}
	}
}
