using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Opens panels from Resources. Scene panels (Load) go under "Canvas_scene/PanelRoot" and are kept
/// on a stack: the top one is the panel on screen. Not kept across scenes, so each scene starts
/// with an empty stack.
/// </summary>
public class PanelManager : MonoBehaviour {
	private static PanelManager instance;
	//面板栈，最后一个是当前显示的面板
	List<GameObject> panelStack = new List<GameObject>();
	//已加载的面板：路径 → 物体，再次打开时复用
	Dictionary<string, GameObject> loadedPanels = new Dictionary<string, GameObject>();

	public static PanelManager GetInstance(){
		if (instance == null) {
			GameObject go = new GameObject ();
			go.name = "PanelManager";
			instance = go.AddComponent (typeof(PanelManager)) as PanelManager;
		}
		return instance;
	}

	/// <summary>
	/// Instantiates the Resources prefab at path under parent; null (and a log) when it is missing.
	/// </summary>
	public GameObject LoadOther(string path, Transform parent){
		GameObject prefab = Resources.Load (path) as GameObject;
		if (prefab == null) {
			Debug.Log ("PanelManager: 没有找到面板 " + path);
			return null;
		}
		return Instantiate (prefab, parent);
	}

	/// <summary>
	/// Shows the scene panel path+panelName: the one loaded before from that path is activated
	/// again (its OnEnable runs again), else the prefab is instantiated. The panel on top is hidden
	/// first when heidLastPanel. The shown panel goes on top of the stack.
	/// </summary>
	public GameObject Load(string path, string panelName, bool heidLastPanel = true){
		string fullPath = path + panelName;
		GameObject panel;
		GameObject prefab = null;
		if (!loadedPanels.TryGetValue (fullPath, out panel) || panel == null) {
			panel = null;
			prefab = Resources.Load (fullPath) as GameObject;
			if (prefab == null) {
				Debug.Log ("PanelManager: 没有找到面板 " + fullPath);
				return null;
			}
		}
		GameObject top = Top ();
		if (heidLastPanel && top != null && top != panel) {
			top.SetActive (false);
		}
		if (panel == null) {
			GameObject root = GameObject.Find ("Canvas_scene/PanelRoot");
			panel = Instantiate (prefab, root != null ? root.transform : null);
			panel.name = panelName;
			loadedPanels [fullPath] = panel;
		} else {
			panelStack.Remove (panel);
			panel.SetActive (true);
		}
		panelStack.Add (panel);
		return panel;
	}

	/// <summary>
	/// Takes the top panel off and hides it (destroys it when dele), then shows the panel under
	/// it again; with showInit it is hidden and shown so its OnEnable runs afresh.
	/// </summary>
	public void lastPanel(bool showInit = false, bool dele = false){
		heidPanel (dele);
		GameObject under = Top ();
		if (under != null) {
			if (showInit) {
				under.SetActive (false);
			}
			under.SetActive (true);
		}
	}

	/// <summary>
	/// Takes the top panel off and hides it; dele destroys it and forgets it, so the next Load
	/// of its path makes a new one.
	/// </summary>
	public void heidPanel(bool dele = false){
		GameObject top = Top ();
		if (top == null) {
			return;
		}
		panelStack.RemoveAt (panelStack.Count - 1);
		top.SetActive (false);
		if (dele) {
			foreach (KeyValuePair<string, GameObject> kv in new List<KeyValuePair<string, GameObject>> (loadedPanels)) {
				if (kv.Value == top) {
					loadedPanels.Remove (kv.Key);
				}
			}
			Destroy (top);
		}
	}

	/// <summary>
	/// Closes the waiting panel that GameManager.showWaiting opened.
	/// </summary>
	public void closeWaiting(){
		if (GameManager.waitingPanel != null) {
			Destroy (GameManager.waitingPanel);
			GameManager.waitingPanel = null;
		}
	}

	//栈顶面板；已被销毁的面板先移出
	GameObject Top(){
		panelStack.RemoveAll (p => p == null);
		if (panelStack.Count == 0) {
			return null;
		}
		return panelStack [panelStack.Count - 1];
	}
}
