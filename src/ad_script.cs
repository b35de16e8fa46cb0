using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Banner and interstitial through Unity Ads. Once ads are removed (PlayerPrefs "ads" = 1) no ad
/// is requested or shown. Kept across scenes.
/// </summary>
public class ad_script : MonoBehaviour {
	public static ad_script instance;

	public static ad_script GetInstance(){
		if (instance == null) {
			GameObject go = new GameObject ();
			go.name = "ad_script";
			DontDestroyOnLoad (go);
			instance = go.AddComponent (typeof(ad_script)) as ad_script;
		}
		return instance;
	}

	//已购买去广告
	public bool noAds(){
		return PlayerPrefs.GetInt ("ads", 0) == 1;
	}

	public void hiedBanner(){
		Advertisement.Banner.Hide ();
	}

	public void showHiedBanner(){
		if (noAds ()) {
			return;
		}
		Advertisement.Banner.Show ("banner");
	}

	//预加载插页广告
	public void RequestInter(){
		if (noAds ()) {
			return;
		}
		Advertisement.Load ("video");
	}

	public void showInter(){
		if (noAds ()) {
			return;
		}
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video");
		}
	}

	//去广告后隐藏横幅
	public void buyDeleAD(){
		hiedBanner ();
	}
}
