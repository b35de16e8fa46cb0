using UnityEngine;

/// <summary>
/// Base of the locks: saveOpenInfoKey and LevelInGame name the lock's saved open state.
/// </summary>
public class baseGuizi : MonoBehaviour {
	public string saveOpenInfoKey;
	public int LevelInGame;

	//还没打开时才能操作
	public bool GetCanOp(){
		return !SQLManager.GetInstance ().GetOPState (saveOpenInfoKey, LevelInGame);
	}

	//保存为已打开
	public void onOpen(){
		SQLManager.GetInstance ().ChangeOPState (saveOpenInfoKey, LevelInGame, true);
	}
}
