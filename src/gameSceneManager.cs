/*
 * Runs a level scene. Awake publishes this as the instance, starts the main music after 1 second
 * and, unless cur_level is 122, loads "scene1" from "game{level}/scene/" and calls
 * GameManager.loadOver. It keeps the player's inventory as a list of names mirrored in uiManager,
 * and in SQLManager when items are combined. It also tracks the selected item for the magnifier
 * and holds a string-keyed registry of shared objects. Panel navigation goes to PanelManager with
 * paths built from the current level.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class gameSceneManager : MonoBehaviour {
    public static gameSceneManager instance=null;//确保这个类的实例只有一个。


    public Transform uiRoot;
    public GameObject UIPanel;

    /// <summary>
    /// Can hold duplicate names; List.Remove deletes only the first match.
    /// </summary>
    public List<string> itemList = new List<string>();

    GameObject seleOBJ;

    GameObject itemShowPanel;

    public int cruLevel = 1;

    void Awake(){
		instance = this;

		StartCoroutine (playMainMusic());
		// For level 122, no first panel is loaded and loadOver is not called, so no ad timer
		// starts here.
		if (GameManager.cur_level != 122) {
			PanelManager.GetInstance ().Load ("game" + GameManager.cur_level + "/scene/", "scene1", true);
			GameManager.GetInstance ().loadOver ();
		}
    }

	IEnumerator playMainMusic(){
		yield return new WaitForSeconds (1);
		audioManager.GetInstance ().PlayMainMuisc ("music/mainMusic");
	}
    public Dictionary<string, GameObject> GlobalOBJ = new Dictionary<string, GameObject>();

    //注册全局物体，用字符串进行查找，建议一般和物体同名 (这个名字全程序定义一次就好了，不要重复，否则会替换原先储存的物体哦~)
    public void registerGlobalOBJ(string keyName,GameObject obj)
    {
        if (GlobalOBJ.ContainsKey(keyName)) { print("已经存在相同KEY,已经替换"); GlobalOBJ[keyName] = obj;}
        else GlobalOBJ.Add(keyName, obj);
    }

    /// <summary>
    /// Returns null for a key that was never registered.
    /// </summary>
    public GameObject FindGlobalOBJ(string keyName)
    {
        if (GlobalOBJ.ContainsKey(keyName)) return GlobalOBJ[keyName];
        else return null;
    }

    void Update () {

    }


    public void getItem(string name){
		audioManager.GetInstance ().PlaySoundEffect ("music/getItem");
    	itemList.Add(name);
		uiManager.instance.addItem(name);
    }

    /// <summary>
    /// Picking this overload skips the pickup sound; the noSound value itself is not read.
    /// </summary>
    public void getItem(string name, bool noSound)
    {
        itemList.Add(name);
        uiManager.instance.addItem(name);
    }


    /// <summary>
    /// Hands the scene object to uiManager; if uiManager is missing, it only logs and returns.
    /// </summary>
    public void getItem(Transform item, string itemName, bool dontDestoryItemByLoad = false)
    {
        if (!uiManager.instance) { print("请初始化uiManager！"); return; }
        uiManager.instance.GetItem( item, itemName, dontDestoryItemByLoad);
    }

  	/// <summary>
  	/// For example, cur_level 2 and "itemShow" load the "itemShow" panel from "game2/scene/".
  	/// </summary>
  	public GameObject showPanel(string panelName, bool heidLastPanel = true){
		return PanelManager.GetInstance().Load("game"+GameManager.cur_level+"/scene/", panelName,heidLastPanel);
    }

	public void lastPanel(bool showInit=false,bool dele = false){
        PanelManager.GetInstance().lastPanel (showInit,dele);
    }
    public void heidPanel(bool dele=false) {
        PanelManager.GetInstance().heidPanel(dele);
    }
	public GameObject GetSelectOBJ(){
		return this.seleOBJ;
	}
	public void onMagnifierClick(){
		if (this.seleOBJ!=null){
			lookItem ();
		}
	}
	/// <summary>
	/// Creates the item-show panel on first use and sends the selected object's name to its
	/// "showItem" handler via SendMessage.
	/// </summary>
	private void lookItem()
    {
        if (itemShowPanel == null)
        {
            itemShowPanel = showPanel("itemShow");
            itemShowPanel.gameObject.SendMessage("showItem", this.seleOBJ.name);
        }
        if (itemShowPanel != null)
        {
            itemShowPanel.gameObject.SendMessage("showItem", this.seleOBJ.name);
        }
    }

	/// <summary>
	/// Clears the selection before removing the item, so the magnifier no longer refers to it.
	/// </summary>
	public void useItem(string name,bool voide =true){
		if (voide) {
			audioManager.GetInstance ().PlaySoundEffect ("music/useItem");
		}
        onSelectItem(null);
        itemList.Remove(name);
        uiManager.instance.deleItem(name);
    }

	public void onSelectItem(GameObject go){
		this.seleOBJ = go;
	}

    /// <summary>
    /// Adds the result, removes both inputs from the list and the database, then rebuilds the whole
    /// UI item list.
    /// </summary>
    public void composeItem(string item1,string item2, string finallyItem)
    {

        itemList.Add(finallyItem);

        itemList.Remove(item1);
        itemList.Remove(item2);
        SQLManager.GetInstance().AddItem(finallyItem);
        SQLManager.GetInstance().UseItem(item1);
        SQLManager.GetInstance().UseItem(item2);

        uiManager.instance.updataItemList();
    }

    /// <summary>
    /// Clears uiManager's highlight for the stored selection, then forgets it.
    /// </summary>
    public void ClearselectItem(GameObject go) {
        uiManager.instance.clearSeleObj(this.seleOBJ);
        onSelectItem(null);
    }
}
