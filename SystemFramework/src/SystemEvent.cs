/*
 * Appends each event to the file at ApplicationConfiguration.EventLogPath as one readable record:
 * a timestamp, level, source and message, then the exception text and a blank line. The static
 * lock keeps concurrent writes within one process from interleaving.
 */
using System;
using System.IO;

namespace SystemFramework
{
	/// <summary>
	/// 系统事件：每个事件作为一条可读的记录追加到事件日志文件中。
	/// </summary>
	public class SystemEvent
	{
		private static readonly object _LogLock = new object();

		/// <summary>
		/// 写入系统事件（时间、级别、来源、说明、异常）
		/// </summary>
		/// <param name="pLevel">事件级别</param>
		/// <param name="pSource">事件来源</param>
		/// <param name="pException">异常</param>
		/// <param name="pMessage">说明</param>
		public static void WriteEvent(EventLevelCode pLevel, EventSourceCode pSource, Exception pException, string pMessage)
		{
			string strEvent = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + pLevel + "] [" + pSource + "] " + pMessage
				+ Environment.NewLine + pException + Environment.NewLine + Environment.NewLine;
			lock (_LogLock)
			{
				File.AppendAllText(ApplicationConfiguration.EventLogPath, strEvent);
			}
		}
	}
}
