/*
 * Keeps the game's global state: the current level, plus progress, gold, hint unlocks and footstep
 * counts, all stored in PlayerPrefs. It opens shared UI panels through PanelManager, under
 * "Canvas_ui/Root" or "Canvas_scene", and drives the banner and interstitial ads. GetInstance
 * creates the manager lazily, and Start keeps it alive across scene loads, starts ad setup and
 * registers a network-check timer. passLevel and loadLevel store cur_level and load the "loading"
 * scene; once a game scene starts, it calls loadOver, which shows the banner and starts the
 * repeating interstitial timer. Hint requests check the unlock flags first, then spend 5 gold, and
 * otherwise open the store or start a purchase behind a 30-second waiting panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour {
	public delegate void talkOverCallback();
	public static string GameID = "620";
	public static int cur_level = 1;
	/// <summary>
	/// loadLevel treats any level above this value as the end of the game and marks the current
	/// level as passed.
	/// </summary>
	public static int Max_level = 8;
	public static float sceneAnimTime = 0.6f;
	//播放祝场景动画
	public static bool playVideo = false;
	public static  string MoreGameURL = "http://203.0.113.10/android_google_1/";
	public static  string updataURL = "http://203.0.113.10/android_updata/";
	/// <summary>
	/// Filled lazily by GetInstance.
	/// </summary>
	private static GameManager instance;
	/// <summary>
	/// Static handles to the open shared panels. Each show method loads its prefab only while its
	/// handle is null, and a destroyed Unity object compares equal to null, so closing a panel lets
	/// the next call load a fresh one.
	/// </summary>
	public static GameObject helpPanelOBJ;
	public static GameObject waitingPanel;
	public static GameObject talkPanelOBJ;
	public static GameObject SelePanelOBJ;
	public static GameObject tipPanelOBJ;
    public static GameObject NoNetPanelOBJ;
    public static GameObject messageShowObj;
    public static bool storeInitOk;
	public static bool isDbug = false;
	/// <summary>
	/// Id of the repeating interstitial timer. showNextAD compares incoming ids against it, so
	/// callbacks from a replaced or cancelled timer do nothing.
	/// </summary>
	int TimerID;
    int NetTimeId;
	/// <summary>
	/// Creates a GameObject named "GameManager" carrying this component on first use; every later
	/// call returns that same component.
	/// </summary>
	public static GameManager GetInstance(){
		if (instance == null) {
			GameObject go = new GameObject ();
			go.name = "GameManager";
			instance = go.AddComponent (typeof(GameManager)) as GameManager;
		}
		return instance;
	}

    /// <summary>
    /// Timer callback that ignores other timers' ids. It loads the no-network panel only while
    /// there is no connection and that panel is not already open.
    /// </summary>
    private void showNoNetPanel(int id, System.Object obj)
    {
        if (id != NetTimeId)
        {
            return;
        }
        if (!IsConnectNet()&&NoNetPanelOBJ==null)
        {
            NoNetPanelOBJ = PanelManager.GetInstance().LoadOther("Prefabs/public/NoNetPanel",GameObject.Find("Canvas_ui/Root").transform);
        }
    }
    /// <summary>
    /// The title and message are applied only when a new message box is created; while one is open,
    /// the call does nothing.
    /// </summary>
    public void showMessage(string titleText, string message)
    {
        if (messageShowObj==null)
        {
            messageShowObj = PanelManager.GetInstance().LoadOther("Prefabs/public/messageBox", GameObject.Find("Canvas_ui/Root").transform);
            messageShowObj.GetComponent<messageShow>().showMessage(titleText,message);
        }
    }

    private bool IsConnectNet()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;//没有网络 
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// DontDestroyOnLoad keeps this object, its timers and its coroutines alive through the
    /// "loading" scene and every level scene.
    /// </summary>
    void Start()
    {
		DontDestroyOnLoad (gameObject);
        StartCoroutine(initAD());
        NetTimeId = timerManager.GetInstance().addTimer(2,1, showNoNetPanel);
    }

	/// <summary>
	/// Initializes Unity Ads with a per-platform id when ads are supported, then polls every 0.5
	/// seconds until ads report initialized and ready.
	/// </summary>
	IEnumerator initAD(){
        if (Advertisement.isSupported)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Advertisement.Initialize("YOUR_ANDROID_ADS_GAME_ID", false);
            }
            else
            {
                Advertisement.Initialize("YOUR_ADS_GAME_ID", false);
            }
        }
       while (!Advertisement.isInitialized|| !Advertisement.IsReady())
       {
           yield return new WaitForSeconds(0.5f);
       }
    }
    void Update () {

    }

	/// <summary>
	/// True only when both the "lookVedio" flag and the "hasPJ" flag are stored as 1.
	/// </summary>
	public static bool CanShowFirstTip(){
		int beenVideo =  PlayerPrefs.GetInt ("lookVedio",0);
		int hasTiped = PlayerPrefs.GetInt ("hasPJ",0);
		if( beenVideo==1 && hasTiped==1){
			return true;
		}
		return false;
	}
	public int GetCurLevel(){
		return PlayerPrefs.GetInt ("curLevel", 1);
	}
	public void SetCurLevel(int level){
		PlayerPrefs.SetInt ("curLevel", level);
	}
	public int GetIsPassOver(int level){
		return PlayerPrefs.GetInt("IsPassOver"+level,0);
	}
	/// <summary>
	/// Flags cur_level rather than a parameter, and finishing level 1 also unlocks level 2.
	/// </summary>
	public void SetIsPassOver(){
		PlayerPrefs.SetInt ("IsPassOver"+cur_level, 1);
		if (cur_level == 1) {
			UnlockLevel (2);
		}
	}
	public static int GetLevel1Step(){
		return PlayerPrefs.GetInt ("Level1Step",1);
	}
	public static void SetLevel1Step(int step){
		PlayerPrefs.SetInt ("Level1Step", step);
	}
	public void BuylevelUnlock(){
		if (LevelPanel.instance != null) {
			LevelPanel.instance.Unlock ();
		}
		PanelManager.GetInstance().closeWaiting();
	}

	/// <summary>
	/// Unlocks the level after cur_level before loadLevel overwrites it; for example, with
	/// cur_level 3, passLevel(4) unlocks 4 and then loads 4. The banner is hidden only if an
	/// ad_script instance already exists.
	/// </summary>
	public static void passLevel(int level){
		UnlockLevel (cur_level+1);
		GetInstance ().loadLevel (level);
		if (ad_script.instance == null) {
			return;
		}
			ad_script.GetInstance ().hiedBanner ();
	}

    /// <summary>
    /// With Max_level 8, loadLevel(9) runs SetIsPassOver while cur_level still holds the old level,
    /// so the old level gets the flag. It then stores 9 as the current level and loads the
    /// "loading" scene asynchronously.
    /// </summary>
    public void loadLevel(int level){
		if (level > Max_level) {
			SetIsPassOver ();
		}
		cur_level = level;
		SetCurLevel (cur_level);
		Application.LoadLevelAsync("loading");
	}
        

    	public void loadOver(){
			ad_script.GetInstance ().showHiedBanner ();
			ad_script.GetInstance ().RequestInter ();
		// Cancelling the previous timer before adding a new one keeps only one interstitial timer
		// alive across repeated level loads.
		if (TimerID!=0) {
			timerManager.GetInstance().cancelTimer( TimerID);
		}
		TimerID = timerManager.GetInstance ().addTimer (150, 150, showNextAD);
    }
    /// <summary>
    /// Runs only for the current timer and only inside a game scene; it shows the interstitial and
    /// then queues the next request.
    /// </summary>
    private void showNextAD(int id, System.Object obj)
    {
		if (id != TimerID) {
			return;
		}
		if (gameSceneManager.instance == null) {
			return;
		}
		ad_script.GetInstance ().showInter ();
		StartCoroutine (requestNextAD());
    }

	/// <summary>
	/// Waits 10 seconds after showing an ad before requesting the next interstitial.
	/// </summary>
	IEnumerator requestNextAD(){
		yield return new WaitForSeconds(10);
		ad_script.GetInstance ().RequestInter ();
	}

	/// <summary>
	/// Advances "curPassLevel" only when cur_level is exactly one above it. For example, a stored 2
	/// with cur_level 3 becomes 3, while cur_level 5 leaves it at 2.
	/// </summary>
	public  void clear(){
		if (ad_script.instance != null) {
			ad_script.GetInstance ().hiedBanner ();
		}
		int curPassLevel = PlayerPrefs.GetInt ("curPassLevel", 0);
		if (curPassLevel + 1 == cur_level) {
			PlayerPrefs.SetInt ("curPassLevel", cur_level);
		}
	}
	public void heidAD(){
		ad_script.GetInstance ().hiedBanner ();
	}
	public void showHeidAD(){
		ad_script.GetInstance ().showHiedBanner ();
	}
	public Sprite loadUISprite(string path){
		return Resources.Load (path, typeof(Sprite)) as Sprite;
	}
	/// <summary>
	/// The resource path is the level number plus the name; for example, level 2 and "key" give
	/// "2/key". The result is null when no sprite exists there.
	/// </summary>
	public Sprite loadUISpriteByCruLevel(string name){
		return Resources.Load (cur_level+"/"+name, typeof(Sprite)) as Sprite;
	}

	public static bool GetPJState(){
		int ispju =  PlayerPrefs.GetInt ("hasPJ", 0);
		if (ispju == 1) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// The waiting panel closes itself after 30 seconds if nothing else closes it first.
	/// </summary>
	public static void BuyAD(){
		GetInstance ().showWaiting (30);
		PurchaseManager.GetInstance ().Buyproduct("tree_ads");
	}
	public static void SetPJState(){
		PlayerPrefs.SetInt ("hasPJ", 1);
	}
	//设置关卡状态
	public static int GetLevelState(int level){
		// 0 means locked and 1 means unlocked by UnlockLevel.
		return PlayerPrefs.GetInt ("levelUnlock"+level, 0);
	}
	public static void UnlockLevel(int level){
		PlayerPrefs.SetInt ("levelUnlock"+level, 1);
	}
	public bool GetAllTips(int level){
		int value =  PlayerPrefs.GetInt ("allTips"+level, 0);
		if (value == 1) {
			return true;
		}
		return false;
	}

	public void RestoreAds(){
		PanelManager.GetInstance ().closeWaiting ();
		PlayerPrefs.SetInt ("ads", 1);
        deleADS();
	}

    public void deleADS()
    {
        PanelManager.GetInstance().closeWaiting();
        ad_script.GetInstance().buyDeleAD();
    }

    /// <summary>
    /// Level 1 defaults to 1, so its first hint page is free; every other level needs the flag
    /// stored as 1.
    /// </summary>
    public bool GetFristTips(int level){
		int value;
		if (level == 1)
			value = PlayerPrefs.GetInt ("Tips1_" + level, 1);
		else
			value = PlayerPrefs.GetInt ("Tips1_" + level, 0);

		if (value == 1) {
			return true;
		}
		return false;
	}
	public bool GetAllTip_allGame(){
		int value =  PlayerPrefs.GetInt ("allTip", 0);
		if (value == 1) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// The key is "Tips{page}_{level}", so page 3 of level 2 reads "Tips3_2". Page 1 shares its key
	/// with GetFristTips.
	/// </summary>
	public bool GetLevelTips(int level , int page){
		int value =  PlayerPrefs.GetInt ("Tips"+page+"_"+level, 0);
		if (value == 1) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Opens the help panel if the level, its first page or the whole game is unlocked. Otherwise,
	/// with at least 5 gold it deducts 5 (for example, 7 becomes 2), refreshes the gold label,
	/// marks page 1 bought and recurses; the recursion then takes the first branch. With less than
	/// 5 gold it opens the store.
	/// </summary>
	public void reqHelp(){
		int curLevel = cur_level;
		if (GetAllTips (curLevel) || GetFristTips (curLevel) || GetAllTip_allGame()) {
			if (helpPanelOBJ == null) {
				helpPanelOBJ = PanelManager.GetInstance ().LoadOther ( "help/helpPanel",GameObject.Find ("Canvas_ui/Root").transform);
			}
		}else if(getGoldCount()>=5){
			int value = getGoldCount () - 5;
			PlayerPrefs.SetInt ("goldCount",value);
			this.addGold (value);
			PlayerPrefs.SetInt ("Tips1_" + curLevel, 1);
			reqHelp ();
		}else{
			showStore ();
		}
	}

	/// <summary>
	/// Works like reqHelp but ignores the whole-game flag, and with too little gold it starts the
	/// per-level purchase instead of opening the store. Its gold branch recurses into reqHelp.
	/// </summary>
	public void reqHelp11(){
		if (GetAllTips (cur_level) || GetFristTips (cur_level) ) {
			if (helpPanelOBJ == null) {
				helpPanelOBJ = PanelManager.GetInstance ().LoadOther ( "help/helpPanel",GameObject.Find ("Canvas_ui/Root").transform);
			}
		}else if(getGoldCount()>=5){
			int value = getGoldCount () - 5;
			PlayerPrefs.SetInt ("goldCount",value);
			this.addGold (value);
			PlayerPrefs.SetInt ("Tips1_" + cur_level, 1);
			reqHelp ();
		}else{
			buyHelp ();
		}
	}
	public void showStore(){
		PanelManager.GetInstance().LoadOther ("Prefabs/public/storePanel",GameObject.Find ("Canvas_ui/Root").transform);
	}

	public void BuyProduct(string productName){
		GetInstance ().showWaiting (30);
		PurchaseManager.GetInstance ().Buyproduct (productName);
	}
		
	/// <summary>
	/// Level 1 buys "tree_alltips"; any other level buys "tree_tips" plus its number, for example
	/// "tree_tips4".
	/// </summary>
	public void buyHelp(){
		GetInstance ().showWaiting (30);
		if (cur_level == 1) {
			PurchaseManager.GetInstance ().Buyproduct ("tree_alltips");
		} else {
			PurchaseManager.GetInstance ().Buyproduct ("tree_tips" + cur_level);
		}

	}
	public void buyAllHelp(){
		GetInstance ().showWaiting (30);
		PurchaseManager.GetInstance ().Buyproduct ("tree_alltips_new");
	}

	public void Failed(){
		GetInstance ().closeWaiting ();
		closeWaiting_ ();
	}

	/// <summary>
	/// After a purchase, reqHelp opens the panel only if one of the flags it checks is now 1;
	/// otherwise it falls through to spending gold or opening the store.
	/// </summary>
	public void Buyhelp(){
        GetInstance ().closeWaiting ();
		reqHelp ();
	}

	//金币系统
	public int getGoldCount(){
		return PlayerPrefs.GetInt ("goldCount", 3);
	}
	/// <summary>
	/// Adds a delta to the stored count, so a negative value subtracts; for example, 3 plus
	/// setGoldCount(10) gives 13. It then refreshes both the in-game and home gold labels.
	/// </summary>
	public void setGoldCount(int addCount){
		int cur_Gold_Count = PlayerPrefs.GetInt ("goldCount", 3);
		cur_Gold_Count = addCount + cur_Gold_Count;
		PlayerPrefs.SetInt ("goldCount",cur_Gold_Count);
		addGold (getGoldCount());
		if (homePanel.instance != null) {
			homePanel.instance.upDataGold ();
		}
	}
	/// <summary>
	/// Does not change the stored count. It rewrites the in-game gold label with the stored value
	/// only when a game scene exists and cur_level is not 0, and it always closes PanelManager's
	/// waiting panel.
	/// </summary>
	public void addGold(int gold){
		if (cur_level != 0 && gameSceneManager.instance != null) {

			GameObject.Find ("Canvas_ui/Root/uiPanel/mask/root/Button_Gold/Text").GetComponent<Text> ().text = "X" + GetInstance ().getGoldCount ();
		}
		PanelManager.GetInstance ().closeWaiting ();
	}


	public void closeWaiting(){
		PanelManager.GetInstance().closeWaiting();
		closeWaiting_ ();
	}
	/// <summary>
	/// Skipped in the macOS editor. It replaces any existing waiting panel and parents the new one
	/// to the game UI root or the scene canvas. A value of 0 for second disables the auto-close.
	/// </summary>
	public void showWaiting(int second){
		if (Application.platform == RuntimePlatform.OSXEditor) {
			return;
		}
		closeWaiting_ ();
		GameObject go = Resources.Load ("Prefabs/public/waiting") as GameObject;
		go =  GameObject.Instantiate(go);
		if (gameSceneManager.instance == null){
			go.transform.SetParent (GameObject.Find ("Canvas_scene").transform,false); 
		
		}else{
			go.transform.SetParent (GameObject.Find ("Canvas_ui/Root").transform,false); 

		}
		go.gameObject.SetActive (true);
		waitingPanel = go;

        
        if (second!=0)
		{
			StartCoroutine (closeCoro (second));
		}
	}

	public void closeWaiting_(){
		if (waitingPanel != null) {
			GameObject.Destroy (waitingPanel);
			waitingPanel = null;
		}
	}
	//脚印系统
	public static int GetStep(int avatarType){
		return PlayerPrefs.GetInt("step"+avatarType,1);
	}

	public static void SetStep(int count,int avatarType){
		PlayerPrefs.SetInt("step"+avatarType,count);
	}

	/// <summary>
	/// Reuses the open tip panel if there is one; both overloads share tipPanelOBJ.
	/// </summary>
	public void showTip(int id){
		if (tipPanelOBJ == null) {
			tipPanelOBJ = PanelManager.GetInstance ().LoadOther ( "Prefabs/public/tipPanel",GameObject.Find ("Canvas_ui/Root").transform);
		}
		tipPanelOBJ.GetComponent<showTipPanel> ().showTalk (id);
	}
	public void showTip(int id,float showTime, showTipPanel_new.OverCallback cb =null){
		if (tipPanelOBJ == null) {
			tipPanelOBJ = PanelManager.GetInstance ().LoadOther ( "Prefabs/public/tipPanel_new", GameObject.Find ("Canvas_ui/Root").transform);
		}
		tipPanelOBJ.GetComponent<showTipPanel_new> ().showTalk (id,showTime, cb);
	}

	//通关状态
	public static void SetPassLevel(int level){
		PlayerPrefs.SetInt ("isPassLevel"+level, 1);
	}

	public static bool GetPassLevel(int level){
		int value = PlayerPrefs.GetInt ("isPassLevel"+level, 0);
		if (value == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// In the Windows player the talk panel is skipped and the callback runs at once, so the
	/// caller's flow continues. Elsewhere, any open talk panel is closed first so only one shows at
	/// a time.
	/// </summary>
	public void showTalk(int id, readMessagePanel.talkOverCallback CB = null, string root= "Canvas_scene/PanelRoot"){

        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            if (CB != null)
            {
                CB.Invoke();
            }
            return;
        }
        if (talkPanelOBJ != null) {
			talkPanelOBJ.GetComponent<readMessagePanel> ().close ();
			talkPanelOBJ = null;
		}
		talkPanelOBJ = PanelManager.GetInstance ().LoadOther ( "Prefabs/public/talkPanel",GameObject.Find (root).transform);
		talkPanelOBJ.GetComponent<readMessagePanel> ().showTalk (id,CB);
	}

	public void showSele(int id, readSeleInfoPanel.seleOverCallback CB = null){
		SelePanelOBJ = PanelManager.GetInstance ().LoadOther ( "Prefabs/public/selePanel",GameObject.Find ("Canvas_scene/PanelRoot").transform);
		SelePanelOBJ.GetComponent<readSeleInfoPanel> ().showTalk (id,CB);
	}
	/// <summary>
	/// The id given to addTimer comes back as obj when the timer fires; showTipOBJ unboxes it to
	/// show that tip.
	/// </summary>
	public void showSelep(int id,float time){
		PanelManager.GetInstance ().LoadOther ( "Prefabs/public/sleepPanel",GameObject.Find ("Canvas_ui/Root").transform);
		timerManager.GetInstance ().addTimer (time,showTipOBJ,id);
	}
	void showTipOBJ(int id,System.Object obj){
		showTip ((int)obj);
	}

	IEnumerator closeCoro(int second){
		GameObject panel = waitingPanel;
		yield return new WaitForSeconds (second);
		// 只关闭本协程打开的等待面板，之后新开的不受影响
		if (waitingPanel == panel) {
			closeWaiting_ ();
		}
	}

	/// <summary>
	/// Opens an external page in the system browser.
	/// </summary>
	public void goToWB(){
		Application.OpenURL ("http://weibo.com/examplestudio");
	}
	public void goToPJ(){
		Application.OpenURL ("http://studio.example");
	}
	public void moGame(){
		Application.OpenURL ("http://studio.example");
	}
}
