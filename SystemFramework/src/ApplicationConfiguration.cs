/*
 * Holds the connection string and event log path, both null until OnApplicationStart has run once,
 * so that call must come before any database access or SystemEvent.WriteEvent.
 */
using System;
using System.Configuration;
using System.IO;

namespace SystemFramework
{
	/// <summary>
	/// 应用程序配置：在应用程序启动时读取 Web.config 中的设置。
	/// </summary>
	public class ApplicationConfiguration
	{
		#region 变量
		private static string _ConnectionString = null;
		private static string _EventLogPath = null;
		#endregion

		#region 属性
		/// <summary>
		/// 数据库连接字符串
		/// </summary>
		public static string ConnectionString
		{
			get {return _ConnectionString;}
		}

		/// <summary>
		/// 系统事件日志文件的完整路径
		/// </summary>
		public static string EventLogPath
		{
			get {return _EventLogPath;}
		}
		#endregion

		#region 应用程序启动
		/// <summary>
		/// 读取数据库文件和事件日志的相对路径（相对于应用程序根目录），生成完整的连接字符串和日志路径
		/// </summary>
		public static void OnApplicationStart()
		{
			string appPath = AppDomain.CurrentDomain.BaseDirectory;
			// Example: a base directory of /srv/site/ and a DataBasePath of App_Data/Vote.db give
			// Data Source=/srv/site/App_Data/Vote.db. An absolute setting replaces the base
			// directory.
			_ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + Path.Combine(appPath, ConfigurationManager.AppSettings["DataBasePath"]);
			_EventLogPath = Path.Combine(appPath, ConfigurationManager.AppSettings["EventLogPath"]);
		}
		#endregion
	}
}
