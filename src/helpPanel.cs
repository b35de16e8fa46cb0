/*
 * Shows the current level's hints one page at a time. Start restores the last page from
 * "new_showPage{level}", scales the panel in with DOTween, wires the three buttons to Click
 * through EventInterface, and sets the page count for the level. Each page shows the sprite
 * "help/{level}/{page}" with text from readTipData. Moving forward goes through showPage, which
 * shows the page free if it is unlocked, charges 5 gold through buyPage, or else opens the store
 * and stays put. Moving back is free, and each move saves the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class helpPanel : MonoBehaviour {
	public static helpPanel instance;
	public Transform item1;
	public Transform return_btn;
	public Transform lastBtn;
	public Transform next_btn;
	public Transform jdRoot;
	public Transform root;
	/// <summary>
	/// A 1-based page number, saved per level.
	/// </summary>
	int cur_page;
	int cur_level;
	int maxPag;

	private  Text pageInfoText;
	void Start () {
		instance = this;
		cur_page  = PlayerPrefs.GetInt("new_showPage"+GameManager.cur_level, 1);
		root.DOScale (new Vector3(1,1,1),0.4f).SetEase(Ease.OutBack); 
		pageInfoText = transform.Find("root/infoText").GetComponent<Text>();
		EventInterface.AddOnEvent (return_btn.gameObject,gameObject, "Click", "onClick");
		EventInterface.AddOnEvent (lastBtn.gameObject,gameObject, "Click", "onClick");
		EventInterface.AddOnEvent (next_btn.gameObject,gameObject, "Click", "onClick");
		cur_level = GameManager.cur_level;
		// Levels 1, 2 and 3 have 18, 22 and 20 pages.
		if (cur_level == 1) {
			maxPag = 18;
		} else if (cur_level == 2) {
			maxPag = 22;
		}else if (cur_level == 3) {
			maxPag = 20;
		}
		initPage (cur_level, cur_page);
		// Clamps a restored page; the back button hides on the first page and the forward button
		// on the last.
		if (cur_page <= 1) {
			cur_page = 1;
			lastBtn.gameObject.SetActive (false);
			next_btn.gameObject.SetActive (true);
		}
		if (cur_page >= maxPag) {
			cur_page = maxPag;
			lastBtn.gameObject.SetActive (true);
			next_btn.gameObject.SetActive (false);
		}
        initPage(cur_level, cur_page);
    }
	public void Click(GameObject go){
		audioManager.GetInstance ().PlaySoundEffect ("music/btnCommon");
		Transform t = go.transform;
		if (t == return_btn) {
			// Scales the panel down, then hides the image and destroys the panel once the tween
			// ends.
			root.DOScale (new Vector3(0,0,1),0.4f).SetEase(Ease.InBack).OnKill (delegate() {	
				item1.gameObject.SetActive (false);
				Destroy (gameObject);
			}); 

		} else if (t == lastBtn) {
            // Going back needs no unlock check, because only pages already passed through are
            // reached this way.
            cur_page--;
			PlayerPrefs.SetInt ("new_showPage"+GameManager.cur_level, cur_page);
			next_btn.gameObject.SetActive (true);
			if (cur_page <= 1) {
				cur_page=1;
				initPage(cur_level,cur_page);
				lastBtn.gameObject.SetActive (false);
			} else {
				initPage(cur_level,cur_page);
			}
		} else if (t == next_btn) {
            // The page advances only when showPage succeeds; otherwise it stays and the store
            // opens.
            if (showPage (cur_page + 1)) {

                cur_page++;
                PlayerPrefs.SetInt ("new_showPage"+GameManager.cur_level, cur_page);
                lastBtn.gameObject.SetActive (true);
            }
			if (cur_page >= maxPag) {
				cur_page = maxPag;
				next_btn.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Uses the same 5-gold deduction as GameManager.reqHelp and unlocks the single page
	/// "Tips{page}_{level}"; for example, page 4 of level 2 becomes "Tips4_2".
	/// </summary>
	bool buyPage(int page){
		if (GameManager.GetInstance().getGoldCount() >= 5){
			int value = GameManager.GetInstance().getGoldCount() - 5;
			PlayerPrefs.SetInt ("goldCount",value);
			GameManager.GetInstance ().addGold (value);
			PlayerPrefs.SetInt ("Tips"+page+"_" + cur_level, 1);
			return true;
		}
		return false;
	}

	bool showPage (int page){
        if (GameManager.GetInstance ().GetAllTip_allGame()){
            initPage (cur_level, page);
			return true;
		}
		if (GameManager.GetInstance ().GetLevelTips (cur_level, page) || GameManager.GetInstance ().GetAllTips (cur_level)) {
            initPage (cur_level, page);
			return true;
		} else if (buyPage (page)) {
            initPage (cur_level, page);
			return true;
		} else {
            GameManager.GetInstance().showStore();
            return false;
        }
    }

	/// <summary>
	/// The counter, for example "3/20", updates before the sprite loads. If the sprite is missing,
	/// it logs a message and leaves the previous image and text on screen.
	/// </summary>
	void initPage(int level,int page){
		jdRoot.GetChild (0).GetComponent<Text> ().text = page + "/" + maxPag;
		Sprite sp = Resources.Load ("help/" + level + "/" + page, typeof(Sprite)) as Sprite;
		if (sp == null) {
			print ("没有找到资源");
			return;
		}
		item1.GetComponent<Image> ().sprite = sp;
		item1.gameObject.SetActive (true);
		pageInfoText.text = readTipData.getInfo (level, page);
	}
}
