/*
 * Runs SQL on one SQLite connection that the constructor opens. Each statement is built as text by
 * joining the given table name, column names, operators and ready-made literal values. Every
 * statement goes through ExecuteQuery, which keeps its command and reader in two lists and returns
 * the reader. CloseSqlConnection alone releases them: it closes the readers, disposes the commands
 * and then closes the connection, so results are read before that call and no query follows it.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;

/// <summary>
/// One save slot's SQLite database. UtilityFunc hands every value in as a SQL literal it has
/// already written or escaped (numbers as they are, text through SqlText), and they are placed
/// as they come.
/// </summary>
public class DbAccess {
	/// <summary>
	/// Opened by the constructor and set to null by CloseSqlConnection, after which ExecuteQuery
	/// can no longer create commands.
	/// </summary>
	SqliteConnection dbConnection;
	List<SqliteCommand> commands = new List<SqliteCommand> ();
	List<SqliteDataReader> readers = new List<SqliteDataReader> ();

	public DbAccess (string connectionString){
		dbConnection = new SqliteConnection (connectionString);
		dbConnection.Open ();
	}

	/// <summary>
	/// The statement runs when ExecuteReader is called, so INSERT, UPDATE, DELETE and CREATE take
	/// effect here even though their reader yields no rows.
	/// </summary>
	SqliteDataReader ExecuteQuery (string sqlQuery){
		SqliteCommand dbCommand = dbConnection.CreateCommand ();
		dbCommand.CommandText = sqlQuery;
		commands.Add (dbCommand);
		SqliteDataReader reader = dbCommand.ExecuteReader ();
		readers.Add (reader);
		return reader;
	}

	/// <summary>
	/// Closes every reader handed out, so they stay readable until this call.
	/// </summary>
	public void CloseSqlConnection (){
		foreach (SqliteDataReader reader in readers) {
			reader.Close ();
		}
		foreach (SqliteCommand dbCommand in commands) {
			dbCommand.Dispose ();
		}
		readers.Clear ();
		commands.Clear ();
		// The null check lets CloseSqlConnection be called again: a second call finds empty lists
		// and no connection.
		if (dbConnection != null) {
			dbConnection.Close ();
			dbConnection = null;
		}
	}

	public SqliteDataReader ReadFullTable (string tableName){
		return ExecuteQuery ("SELECT * FROM " + tableName);
	}

	/// <summary>
	/// col and colType are parallel and col needs at least one entry; name t, col {ids, num} and
	/// colType {INTEGER, TEXT} give CREATE TABLE t (ids INTEGER, num TEXT).
	/// </summary>
	public SqliteDataReader CreateTable (string name, string[] col, string[] colType){
		string query = "CREATE TABLE " + name + " (" + col [0] + " " + colType [0];
		for (int i = 1; i < col.Length; ++i) {
			query += ", " + col [i] + " " + colType [i];
		}
		return ExecuteQuery (query + ")");
	}

	/// <summary>
	/// No column list is written, so values must cover every column in the table's declared order.
	/// </summary>
	public SqliteDataReader InsertInto (string tableName, string[] values){
		return ExecuteQuery ("INSERT INTO " + tableName + " VALUES (" + string.Join (", ", values) + ")");
	}

	public SqliteDataReader UpdateInto (string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue){
		return ExecuteQuery ("UPDATE " + tableName + " SET " + Pairs (cols, null, colsvalues, ", ") + " WHERE " + selectkey + " = " + selectvalue);
	}

	public SqliteDataReader UpdateWhere (string tableName, string[] cols, string[] colsvalues, string[] whereCols, string[] operations, string[] whereValues){
		return ExecuteQuery ("UPDATE " + tableName + " SET " + Pairs (cols, null, colsvalues, ", ") + " WHERE " + Pairs (whereCols, operations, whereValues, " AND "));
	}

	public SqliteDataReader Delete (string tableName, string[] cols, string[] colsvalues){
		return ExecuteQuery ("DELETE FROM " + tableName + " WHERE " + Pairs (cols, null, colsvalues, " AND "));
	}

	public SqliteDataReader DeleteContents (string tableName){
		return ExecuteQuery ("DELETE FROM " + tableName);
	}

	/// <summary>
	/// items null selects every column.
	/// </summary>
	public SqliteDataReader SelectWhere (string tableName, string[] items, string[] col, string[] operation, string[] values){
		string what = items == null ? "*" : string.Join (", ", items);
		return ExecuteQuery ("SELECT " + what + " FROM " + tableName + " WHERE " + Pairs (col, operation, values, " AND "));
	}

	/// <summary>
	/// isAsc true sorts ascending, false descending (the newest record first).
	/// </summary>
	public SqliteDataReader SelectWhereByOrder (string tableName, string[] col, string[] operation, string[] values, string[] orderBy, bool isAsc){
		// Every orderBy column gets the direction: orderBy {time, ids} with isAsc false joins to
		// "time DESC, ids", and the suffix makes it "time DESC, ids DESC".
		return ExecuteQuery ("SELECT * FROM " + tableName + " WHERE " + Pairs (col, operation, values, " AND ") + " ORDER BY " + string.Join (isAsc ? " ASC, " : " DESC, ", orderBy) + (isAsc ? " ASC" : " DESC"));
	}

	/// <summary>
	/// Writes cols[i], an operator and values[i] for each column, with = for every pair when
	/// operations is null; cols {ids, level}, operations {=, &gt;}, values {2, 5} and " AND " give
	/// "ids = 2 AND level &gt; 5". An empty cols array gives an empty string.
	/// </summary>
	static string Pairs (string[] cols, string[] operations, string[] values, string separator){
		string[] pairs = new string[cols.Length];
		for (int i = 0; i < cols.Length; i++) {
			pairs [i] = cols [i] + " " + (operations == null ? "=" : operations [i]) + " " + values [i];
		}
		return string.Join (separator, pairs);
	}
}

public class DbGoods {
	public int ids;
	public int num;
	public int type;
	public int type2;
	public int type3;
	public int star;
}

public class DbSkill {
	public int ids;
	public int level;
	public int type;
	public int type2;
	public int star;
	public int use;
}

public class DbFriend {
	public int ids;
	public string nickName;
	public int level;
	public int inTeam;
	public int state;
	public int fightRound;
}

public class DbPlace {
	public int ids;
	public int openStore;
	public int occupy;
	public int level;
}

public class DbRole {
	public int ids;
	public int win;
	public int lose;
	public int requestTime;
}

public class DbRecord {
	public int ids;
	public string time;
	public string title;
	public string des;
	public string addSaying;
}

public class DbGoodsPlace {
	public int ids;
	public int level;
	public int done;
}
