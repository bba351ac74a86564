// 替代品（stand-in）：Access 的 Jet OLE DB 引擎只在 Windows 上有，Mono 的 System.Data.OleDb 也没有实现。
// 非 Windows 构建时编译此文件，只含本程序调用的成员，全部交给 Mono.Data.Sqlite：
// RunDB.mdb 因此是一个由 src/RunDB.sql 生成的 SQLite 文件。
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		internal SqliteConnection Sqlite;

		public OleDbConnection(string sConnectionString)
		{
			//取出 Data Source，\ 按 Windows 的习惯当作路径分隔符
			string sFile = Regex.Match(sConnectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Replace('\\', '/');
			//与 Jet 一样，文件不存在时打开失败
			Sqlite = new SqliteConnection("Data Source=" + sFile + ";FailIfMissing=True");
		}

		public void Open()
		{
			Sqlite.Open();
		}

		public ConnectionState State
		{
			get { return Sqlite.State; }
		}
	}

	public class OleDbDataAdapter
	{
		private SqliteDataAdapter da;

		public OleDbDataAdapter(string sSql, OleDbConnection Conn)
		{
			da = new SqliteDataAdapter(sSql, Conn.Sqlite);
		}

		public int Fill(DataSet ds, string sTable)
		{
			return da.Fill(ds, sTable);
		}
	}

	public class OleDbCommand
	{
		private SqliteCommand cmd;

		public OleDbCommand(string sSql, OleDbConnection Conn)
		{
			cmd = new SqliteCommand(sSql, Conn.Sqlite);
		}

		//Mono.Data.Sqlite 把在语句中找不到名字的参数按位置绑定到 ?，与 OLE DB 相同
		public SqliteParameterCollection Parameters
		{
			get { return cmd.Parameters; }
		}

		public int ExecuteNonQuery()
		{
			return cmd.ExecuteNonQuery();
		}
	}
}
