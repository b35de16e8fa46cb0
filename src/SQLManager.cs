using System;
using Microsoft.Data.Sqlite;

/// <summary>
/// Saved game data in the file ad_SQL opens: picked items per level, the records of the
/// containers (guizi) and the open state of the locks. Values always go in as parameters.
/// </summary>
public class SQLManager {
	private static SQLManager instance;

	public static SQLManager GetInstance(){
		if (instance == null) {
			instance = new SQLManager ();
		}
		return instance;
	}

	//保存拾取的道具（当前关卡）
	public void AddItem(string name){
		using (SqliteCommand cmd = Command ("INSERT INTO items (level, name) VALUES ($level, $name)")) {
			cmd.Parameters.AddWithValue ("$level", GameManager.cur_level);
			cmd.Parameters.AddWithValue ("$name", name ?? string.Empty);
			cmd.ExecuteNonQuery ();
		}
	}

	/// <summary>
	/// Deletes one saved copy of the item for cur_level; false when none is saved.
	/// </summary>
	public bool UseItem(string name){
		using (SqliteCommand cmd = Command ("DELETE FROM items WHERE rowid = (SELECT rowid FROM items WHERE level = $level AND name = $name LIMIT 1)")) {
			cmd.Parameters.AddWithValue ("$level", GameManager.cur_level);
			cmd.Parameters.AddWithValue ("$name", name ?? string.Empty);
			return cmd.ExecuteNonQuery () > 0;
		}
	}

	/// <summary>
	/// The record as a boxed int, 0 when there is none.
	/// </summary>
	public object GetOverGuiZi(int level, int scene, int id){
		using (SqliteCommand cmd = Command ("SELECT value FROM guizi WHERE level = $level AND scene = $scene AND id = $id")) {
			cmd.Parameters.AddWithValue ("$level", level);
			cmd.Parameters.AddWithValue ("$scene", scene);
			cmd.Parameters.AddWithValue ("$id", id);
			object value = cmd.ExecuteScalar ();
			if (value == null || value is DBNull) {
				return 0;
			}
			return Convert.ToInt32 (value);
		}
	}

	public void SaveOverGuiZi(int level, int scene, int id, int value){
		using (SqliteCommand cmd = Command ("INSERT OR REPLACE INTO guizi (level, scene, id, value) VALUES ($level, $scene, $id, $value)")) {
			cmd.Parameters.AddWithValue ("$level", level);
			cmd.Parameters.AddWithValue ("$scene", scene);
			cmd.Parameters.AddWithValue ("$id", id);
			cmd.Parameters.AddWithValue ("$value", value);
			cmd.ExecuteNonQuery ();
		}
	}

	//保存机关开启状态
	public void ChangeOPState(string key, int level, bool open){
		using (SqliteCommand cmd = Command ("INSERT OR REPLACE INTO opstate (key, level, open) VALUES ($key, $level, $open)")) {
			cmd.Parameters.AddWithValue ("$key", key ?? string.Empty);
			cmd.Parameters.AddWithValue ("$level", level);
			cmd.Parameters.AddWithValue ("$open", open ? 1 : 0);
			cmd.ExecuteNonQuery ();
		}
	}

	//机关是否已开启，没有记录时为 false
	public bool GetOPState(string key, int level){
		using (SqliteCommand cmd = Command ("SELECT open FROM opstate WHERE key = $key AND level = $level")) {
			cmd.Parameters.AddWithValue ("$key", key ?? string.Empty);
			cmd.Parameters.AddWithValue ("$level", level);
			object value = cmd.ExecuteScalar ();
			return value != null && !(value is DBNull) && Convert.ToInt32 (value) == 1;
		}
	}

	SqliteCommand Command(string sql){
		SqliteCommand cmd = ad_SQL.GetInstance ().Connection.CreateCommand ();
		cmd.CommandText = sql;
		return cmd;
	}
}
