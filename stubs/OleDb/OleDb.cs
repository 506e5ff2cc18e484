// 替身（stand-in）：System.Data.OleDb 与 Jet（Access）数据库引擎。
// Mono 的 OleDb 各类均未实现，Linux 上也没有 Jet 引擎；这里只写 OledbHelper 与 Vote.cs 调用的成员，
// 交给 Mono.Data.Sqlite 执行：连接字符串中的 Data Source 即 SQLite 数据库文件，
// Jet 的 "Select Top N ..." 改写为 SQLite 的 "Select ... LIMIT N"，其余SQL原样执行；
// 参数值为 DateTime.ToString() 的日期字符串时如 Jet 一样按日期交给 SQLite（DATETIME 列存 ISO 8601 文本）。
// 与 OledbHelper 一同编译进 DataAccess 程序集，优先于 System.Data 中的同名类型（CS0436）。
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// 命令参数
	/// </summary>
	public sealed class OleDbParameter
	{
		internal readonly string ParameterName;
		internal readonly object Value;

		public OleDbParameter(string name, object value)
		{
			ParameterName = name;
			Value = value;
		}
	}

	/// <summary>
	/// 数据库连接：打开连接字符串中 Data Source 指定的 SQLite 文件
	/// </summary>
	public sealed class OleDbConnection : IDisposable
	{
		internal readonly SqliteConnection Connection;

		public OleDbConnection(string connectionString)
		{
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder.ConnectionString = connectionString;
			Connection = new SqliteConnection("Data Source=" + builder["Data Source"]);
		}

		public void Open()
		{
			Connection.Open();
		}

		public void Close()
		{
			Connection.Close();
		}

		public void Dispose()
		{
			Connection.Dispose();
		}
	}

	/// <summary>
	/// 命令参数集合
	/// </summary>
	public sealed class OleDbParameterCollection
	{
		private readonly SqliteCommand _Command;

		internal OleDbParameterCollection(SqliteCommand command)
		{
			_Command = command;
		}

		public void Add(OleDbParameter parameter)
		{
			object value = parameter.Value;
			DateTime dateValue;
			// 与 Jet 相同：DateTime.ToString() 的日期字符串按日期存入，SQLite 的 DATETIME 列因此按时间排序
			if (value is string && DateTime.TryParse((string)value, out dateValue) && dateValue.ToString() == (string)value)
				value = dateValue;
			_Command.Parameters.Add(new SqliteParameter(parameter.ParameterName, value));
		}
	}

	/// <summary>
	/// SQL命令：Jet 的 Top N 改写为 LIMIT N
	/// </summary>
	public sealed class OleDbCommand
	{
		private static readonly Regex _TopRegex = new Regex(@"^\s*Select\s+Top\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
		internal readonly SqliteCommand Command;
		private readonly OleDbParameterCollection _Parameters;

		public OleDbCommand(string commandText, OleDbConnection connection)
		{
			Command = connection.Connection.CreateCommand();
			Command.CommandText = _TopRegex.Replace(commandText, "Select $2 LIMIT $1");
			_Parameters = new OleDbParameterCollection(Command);
		}

		public CommandType CommandType
		{
			set {Command.CommandType = value;}
		}

		public OleDbParameterCollection Parameters
		{
			get {return _Parameters;}
		}

		public int ExecuteNonQuery()
		{
			return Command.ExecuteNonQuery();
		}

		public IDataReader ExecuteReader(CommandBehavior behavior)
		{
			return Command.ExecuteReader(behavior);
		}
	}

	/// <summary>
	/// 数据适配器
	/// </summary>
	public sealed class OleDbDataAdapter
	{
		private readonly SqliteDataAdapter _Adapter;

		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			_Adapter = new SqliteDataAdapter(selectCommand.Command);
		}

		public DataTableMappingCollection TableMappings
		{
			get {return _Adapter.TableMappings;}
		}

		public int Fill(DataSet dataSet)
		{
			return _Adapter.Fill(dataSet);
		}
	}
}
