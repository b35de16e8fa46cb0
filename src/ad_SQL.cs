/*
 * Holds the single SQLite connection that SQLManager and GameInfoDataManager run their commands
 * on. GetInstance rebuilds the path on each call, so the file follows persistentDataPath, which
 * Program sets from --data before it builds any scene.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// The game's SQLite file (persistentDataPath/game.db), opened once and created with its tables
/// when missing. Opened again when persistentDataPath changes.
/// </summary>
public class ad_SQL {
	private static ad_SQL instance;
	//打开的数据库文件
	string dbPath;
	SqliteConnection connection;

	public SqliteConnection Connection {
		get { return connection; }
	}

	public static ad_SQL GetInstance(){
		string path = Path.Combine (Application.persistentDataPath, "game.db");
		// When the path has changed, the old connection is closed first, so the previous file is
		// not left open.
		if (instance == null || instance.dbPath != path) {
			if (instance != null) {
				instance.Close ();
			}
			instance = new ad_SQL (path);
		}
		return instance;
	}

	ad_SQL(string path){
		dbPath = path;
		string dir = Path.GetDirectoryName (path);
		if (!string.IsNullOrEmpty (dir)) {
			Directory.CreateDirectory (dir);
		}
		SqliteConnectionStringBuilder sb = new SqliteConnectionStringBuilder ();
		sb.DataSource = path;
		// With pooling off, disposing the connection releases the file itself.
		sb.Pooling = false;
		connection = new SqliteConnection (sb.ToString ());
		connection.Open ();
		//建表：拾取的道具、柜子记录、机关开启状态
		using (SqliteCommand cmd = connection.CreateCommand ()) {
			// IF NOT EXISTS keeps existing data. The primary keys on guizi and opstate let
			// SQLManager's INSERT OR REPLACE overwrite one record per key, while items has no key,
			// so the same item can be saved more than once.
			cmd.CommandText =
				"CREATE TABLE IF NOT EXISTS items (level INTEGER NOT NULL, name TEXT NOT NULL);" +
				"CREATE TABLE IF NOT EXISTS guizi (level INTEGER NOT NULL, scene INTEGER NOT NULL, id INTEGER NOT NULL, value INTEGER NOT NULL, PRIMARY KEY (level, scene, id));" +
				"CREATE TABLE IF NOT EXISTS opstate (key TEXT NOT NULL, level INTEGER NOT NULL, open INTEGER NOT NULL, PRIMARY KEY (key, level));";
			cmd.ExecuteNonQuery ();
		}
	}

	//关闭文件（换目录时）
	void Close(){
		connection.Dispose ();
		SqliteConnection.ClearAllPools ();
	}
}
