/*
 * Static OLE DB helpers for running commands. Every call builds its command through PrepareCommand
 * on a new connection opened from the given connection string. ExecuteNonQuery and FillDataset
 * close their connection before returning, while ExecuteReader hands the open connection over to
 * the reader it returns.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace SystemFramework.Helper.DataAccess
{
	/// <summary>
	/// OLE DB 数据访问辅助类（编译进 DataAccess 程序集）
	/// </summary>
	public sealed class OledbHelper
	{
		private OledbHelper()
		{
		}

		#region 准备命令
		/// <summary>
		/// 生成命令并加入参数
		/// </summary>
		private static OleDbCommand PrepareCommand(OleDbConnection connection, CommandType commandType, string commandText, OleDbParameter[] commandParameters)
		{
			OleDbCommand command = new OleDbCommand(commandText, connection);
			command.CommandType = commandType;
			if (commandParameters != null)
			{
				foreach (OleDbParameter parameter in commandParameters)
					command.Parameters.Add(parameter);
			}
			return command;
		}
		#endregion

		#region 执行命令
		/// <summary>
		/// 执行命令，返回受影响的行数
		/// </summary>
		public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params OleDbParameter[] commandParameters)
		{
			using (OleDbConnection connection = new OleDbConnection(connectionString))
			{
				connection.Open();
				// Leaving the using block disposes the connection as soon as the affected-row
				// count is read.
				return PrepareCommand(connection, commandType, commandText, commandParameters).ExecuteNonQuery();
			}
		}

		/// <summary>
		/// 执行查询，返回的IDataReader关闭时同时关闭连接
		/// </summary>
		public static IDataReader ExecuteReader(string connectionString, CommandType commandType, string commandText)
		{
			OleDbConnection connection = new OleDbConnection(connectionString);
			try
			{
				connection.Open();
				// With CloseConnection, the connection stays open until the caller closes the
				// reader. The catch closes it only when opening or executing fails.
				return PrepareCommand(connection, commandType, commandText, null).ExecuteReader(CommandBehavior.CloseConnection);
			}
			catch
			{
				connection.Close();
				throw;
			}
		}

		/// <summary>
		/// 执行查询，把结果填充到数据集的指定表中
		/// </summary>
		public static void FillDataset(string connectionString, CommandType commandType, string commandText, DataSet dataSet, string[] tableNames)
		{
			using (OleDbConnection connection = new OleDbConnection(connectionString))
			{
				connection.Open();
				OleDbDataAdapter dataAdapter = new OleDbDataAdapter(PrepareCommand(connection, commandType, commandText, null));
				for (int i = 0; i < tableNames.Length; i++)
				{
					// The adapter names successive result sets Table, Table1, Table2 and so on.
					// With tableNames {"Vote_VoteTB"}, the first result fills Vote_VoteTB in the
					// typed dataset.
					dataAdapter.TableMappings.Add(i == 0 ? "Table" : "Table" + i, tableNames[i]);
				}
				dataAdapter.Fill(dataSet);
			}
		}
		#endregion
	}
}
