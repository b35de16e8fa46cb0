using System.Collections.Generic;
using Microsoft.Data.Sqlite;

/// <summary>
/// Reads the saved game data for the views: the bag of the current level.
/// </summary>
public class GameInfoDataManager {
	private static GameInfoDataManager instance;

	public static GameInfoDataManager GetInstance(){
		if (instance == null) {
			instance = new GameInfoDataManager ();
		}
		return instance;
	}

	/// <summary>
	/// The saved items of cur_level in the order they were picked, comma-separated.
	/// </summary>
	public string GetAllDontDestoryInventory(){
		List<string> names = new List<string> ();
		using (SqliteCommand cmd = ad_SQL.GetInstance ().Connection.CreateCommand ()) {
			cmd.CommandText = "SELECT name FROM items WHERE level = $level ORDER BY rowid";
			cmd.Parameters.AddWithValue ("$level", GameManager.cur_level);
			using (SqliteDataReader reader = cmd.ExecuteReader ()) {
				while (reader.Read ()) {
					names.Add (reader.GetString (0));
				}
			}
		}
		return string.Join (",", names);
	}
}
