/*
 * Runs the free-gold panel. It animates open, wires its buttons, shows the gold count, and polls
 * Unity Ads until a rewarded video is ready. A finished rewarded video grants 2 gold, or 4 from
 * the download button, counted in PlayerPrefs with a cap of 25 per window. The window resets once
 * enough seconds have passed since its first reward. The download button has its own 1800-second
 * cooldown, kept as a seconds-count string under "timeDownlod". The rating and "XL" buttons grant
 * a one-time 5 gold through addGoldByPJ. Every timestamp comes from getTimeC, a seconds count
 * stored as a string.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Timers;
using UnityEngine.Advertisements;

/// <summary>
/// Holds the buttons and texts wired in the inspector; Start replaces tx with the "root/info" child
/// text.
/// </summary>
public class adShowPanel : MonoBehaviour {

    //金币数量
    public Text myGold;
    //观看PJ
    public Transform gotuPJ;
    //观看戏旅
    public Transform gotuxl;
    //看视频
    public Transform lookVedio;
    //下载并赞助游戏
    public Transform lookVedioByDownload;
    //蒙版
    public Transform mask;
    //关闭按钮
    public Transform close;
    //提示
    public Text tx;
    //免费获得金币
    public Text freeGoldText;
    //网络差的提示
    public Text netWorkIsBad;
    //看视频获得金币提示
    public Text lookVedioText;
    //看视频并下载获得金币提示
    public Text lookVedioByDownloadText;
    //我们小经验提示
    public Text tiptext;
    //PJ文本
    public Text pjText;
    //是否是广告3，以便显示时间
    private bool timeOver3 = false;
    //是否是点击下载按钮
    private bool downloadClick = false;

    // Use this for initialization
    void Start () {
        // Exposes the latest opened panel through the static instance field.
        instance = this;
        this.transform.Find("root").DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack);
        tx = transform.Find("root/info").gameObject.GetComponent<Text>();
        tiptext.text = langChange.GetEachTipsText();
        EventInterface.AddOnEvent(gotuPJ.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(gotuxl.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(lookVedio.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(close.gameObject, gameObject, "Click", "onClick");
        EventInterface.AddOnEvent(lookVedioByDownload.gameObject, gameObject, "Click", "onClick");
        myGold.text = "X"+GameManager.GetInstance().getGoldCount();
        initPJFreeGold();
        // "timeC" is written by addGoldByLook when a window's first reward is granted. 3600*24*0.1
        // is 8640 seconds, about 2.4 hours. For example, a first reward at 100000 and an opening
        // at 110000 give calc 10000, so LookCount resets to 0. With the default "0", calc is the
        // whole current count and the reset always happens.
        string timec = PlayerPrefs.GetString("timeC", "0");
        int calc = Int32.Parse(getTimeC()) - Int32.Parse(timec);
        //当时间间隔超过
        if (calc > (3600*24*0.1)){
            PlayerPrefs.SetInt("LookCount", 0);
        }
        lookVedioText.text = VideoText1();
        lookVedioByDownloadText.text = VideoText2();
        // Ad setup runs as a coroutine so the panel opens without waiting for the ad service.
        StartCoroutine(initAD());

        //根据下架时间判断显示
        timec = getDownlodTime();
        calc = Int32.Parse(getTimeC()) - Int32.Parse(timec);
        print(calc);
        //当时间间隔超过半小时-1800
        if (calc < 1800){
            lookVedioByDownload.GetComponent<Button>().interactable = false;
        }
    }

    //初始化广告
    IEnumerator initAD()
    {
        // Initialization is only attempted where Unity Ads is supported. Without support, the loop
        // below never ends and the warning text stays.
        if (Advertisement.isSupported)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Advertisement.Initialize("YOUR_ANDROID_GAME_ID", false);
            }
            else
            {
                Advertisement.Initialize("YOUR_IOS_GAME_ID", false);
            }
        }

        // Polls every 0.5 seconds with no timeout; the not-ready text is rewritten on each pass.
        while (!Advertisement.isInitialized || !Advertisement.IsReady())
        {
            netWorkIsBad.text = ADNotReady();
            yield return new WaitForSeconds(0.5f);
        }

        //取消警告物体，并设置看广告按钮可操作（下载按钮须过半小时）
        lookVedio.GetComponent<Button>().interactable = true;
        // The download button repeats the 1800-second cooldown check against the stored download
        // time.
        lookVedioByDownload.GetComponent<Button>().interactable = Int32.Parse(getTimeC()) - Int32.Parse(getDownlodTime()) >= 1800;
        transform.Find("root/netWorkIsBad").gameObject.SetActive(false);

        // The download option exists only when the panel was opened over the home panel.
        lookVedioByDownload.gameObject.SetActive(homePanel.isOpen);

        // Outside the home panel, the rating button is moved with a zero-duration tween and loses
        // its gold icon, since no gold is granted there.
        if (!homePanel.isOpen)
        {
            gotuPJ.DOLocalMoveY(-20,0);
            gotuPJ.Find("gold").gameObject.SetActive(false);
        }
    }

    //获取系统时间
    string getTimeC()
    {
        //当前方法的调用要根据终端用户当前“时区”与“夏积时制”更改而自动调整，世界任何地方调用此方法都会得到相同的结果值 
        return ConvertDateTimeInt(DateTime.Now).ToString();
    }

    int ConvertDateTimeInt(DateTime time)
    {
        // The epoch is converted to local time, so subtracting it from the local DateTime.Now
        // gives elapsed seconds since that instant, cast to int.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)(time - startTime).TotalSeconds;
    }

    void initPJFreeGold(){

        // Outside the home panel, rating shows a different text and grants no gold (see
        // addGoldByPJ).
        if (!homePanel.isOpen){
            pjText.text = langChange.PJToGetCoins();
            gotuPJ.Find("gold").gameObject.SetActive(false);
            return;
        }

        // After the rating reward has been taken, the rating button is hidden. The "XL" button is
        // shown only for Chinese system languages and only until it has been used once ("addWB"
        // set to "1" in Click).
        if (!GameManager.GetPJState()){
            pjText.text = langChange.GetFreeGoldPJText();

        }else{
            transform.Find("root/Root/gotoPJ").gameObject.SetActive(false);
            if (PlayerPrefs.GetString("addWB") == "1"){
                return;
            }
            SystemLanguage language = Application.systemLanguage;//获取当前系统语言
            //SystemLanguage.中国大陆,中国台湾,中国
            if(language == SystemLanguage.ChineseSimplified||
               language == SystemLanguage.ChineseTraditional||
               language == SystemLanguage.Chinese){
                transform.Find("root/Root/gotoXL").gameObject.SetActive(true);
            }
        }
    }

    void addGoldByPJ(){
        // SetPJState is called before the gold is added, so a second tap in the same session finds
        // the state set and grants nothing.
        if (homePanel.isOpen&&!GameManager.GetPJState())
        {
            GameManager.SetPJState();
            GameManager.GetInstance().setGoldCount(5);
        }
    }

    void addGoldByLook(int numb)
    {
        // For a window's first reward (count 0), its start time is saved for Start's 8640-second
        // reset. Counts 0 to 24 each grant numb gold, so 25 rewards fit in a window. The 26th
        // finished ad disables the button and shows TimesOut instead.
        int count = PlayerPrefs.GetInt("LookCount", 0);
        print("今天送的次数" + count);
        if (count == 0)
        {
            PlayerPrefs.SetString("timeC", getTimeC());
        }
        if (count < 25)
        {
            count += 1;
            PlayerPrefs.SetInt("LookCount", count);
            GameManager.GetInstance().setGoldCount(numb);
        }
        else {
            lookVedio.GetComponent<Button>().interactable = false;
            tx.text = TimesOut();
        }
    }

    void closePanel(){
        // The panel is destroyed in OnKill, which DOTween calls when the tween completes or is
        // killed, so closing always removes the object.
        transform.Find("root").DOScale(new Vector3(0, 0, 0), 0.4f)
			   .SetEase(Ease.InBack)
			   .OnKill(() => { Destroy(gameObject); });
    }

    /// <summary>
    /// Dispatches by comparing the clicked transform with each inspector reference; a transform
    /// that matches none does nothing.
    /// </summary>
    public void Click(GameObject go){
        Transform target = go.transform;
		if (target == gotuPJ)
        {
            GameManager.GetInstance().goToPJ();
            addGoldByPJ();
            closePanel();
        }
        else if (target == mask || target == close)
		{
            closePanel();
        }
        else if (target == lookVedio)
        {
            // The ad plays only while the button is interactable, but downloadClick is reset
            // either way. HandleShowResult reads downloadClick to pick 2 or 4 gold.
            if (lookVedio.GetComponent<Button>().interactable){
                ShowRewardedAd();
            }
            downloadClick = false;
        }
        else if (target == lookVedioByDownload)
        {
            // The download timestamp is saved if none exists or the last one is at least 1800
            // seconds old. A younger one is kept, so taps during the cooldown do not push it
            // later.
            if (lookVedioByDownload.GetComponent<Button>().interactable)
            {
                ShowRewardedAd();
            }
            downloadClick = true;
            if (getDownlodTime() == "0")
            {
                setDownlodTime();
            }else{
                string timec = getDownlodTime();
                int calc = Int32.Parse(getTimeC()) - Int32.Parse(timec);
                if (calc >= 1800)
                {
                    setDownlodTime();
                }
            }
        }
        else if (target == gotuxl)
        {
            // "addWB" set to "1" hides the XL button for good, through initPJFreeGold.
            PlayerPrefs.SetString("addWB", "1");
            GameManager.GetInstance().goToWB();
            addGoldByPJ();
            closePanel();
        }
    }

    string getDownlodTime(){
        // "0" is the sentinel for never downloaded; both the cooldown checks and Click test for
        // it.
        return PlayerPrefs.GetString("timeDownlod", "0");
    }

    void setDownlodTime()
    {
        PlayerPrefs.SetString("timeDownlod", getTimeC());
    }

    // Implement a function for showing a rewarded video ad:
    public void ShowRewardedAd()
    {
        // If the "rewardedVideo" placement is not ready, the tap does nothing and shows no
        // message.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    //广告的执行结果处理
    private void HandleShowResult(ShowResult result)
    {
        // Only Finished grants gold and closes the panel; Skipped and Failed only log and leave it
        // open.
        switch (result)
        {
            case ShowResult.Finished:
                //在希望玩家完成的时候添加你完成的方法
                if (downloadClick){
                    addGoldByLook(4);
                }else{
                    addGoldByLook(2);
                }
                closePanel();
                Debug.Log("The ad was successfully shown.");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                //报告该广告失败，因此永远不会付给会员，在这里你可以调用方法让游戏如常进行着
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public static adShowPanel instance = null;

    // Update is called once per frame
    void Update () {
        // Counts down to 600 seconds after the stored "timeC1" and shows whole minutes rounded up.
        // For example, 90 seconds left gives Ceiling(1.5), so 2 minutes. Only
        // SystemLanguage.Chinese gets Chinese text here. When calc reaches 0 or below, both video
        // buttons are re-enabled and the countdown stops.
        if (timeOver3){
            int calc = Int32.Parse(PlayerPrefs.GetString("timeC1", "0")) + 600 - Int32.Parse(getTimeC());
            if (Application.systemLanguage == SystemLanguage.Chinese)
            {
                tx.text = Math.Ceiling(calc / 60f) + "分钟后才能观看视频";
            }else{
                tx.text = " You can watch the video after " + Math.Ceiling(calc / 60f) + " minute";
            }
            if (calc <= 0){
                timeOver3 = false;
                tx.text = string.Empty;
                lookVedio.GetComponent<Button>().interactable = true;
                lookVedioByDownload.GetComponent<Button>().interactable = true;
            }
        }
    }

    //广告没准备好,多语言
    public string ADNotReady()
    {
        // Each localized text method checks languages in order and falls back to English for any
        // language not listed.
        SystemLanguage language = Application.systemLanguage;//获取当前系统语言

        //SystemLanguage.中国大陆,中国台湾,中国
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified){
            return "广告尚未准备好，请稍等片刻，然后再试一次";
        }
        if (language == SystemLanguage.ChineseTraditional) {
            return "廣告尚未準備好，請稍等片刻，然後再試一次";
        }
        if (language == SystemLanguage.German) {
            return "Werbung ist nicht fertig, bitte versuche es erneut";
        }
        if (language == SystemLanguage.Korean) {
            return "광고 준비가되지 않았습니다. 다시 시도하십시오.";
        }
        if (language == SystemLanguage.French) {
            return "La publicité n'est pas prête, réessayez";
        }
        if (language == SystemLanguage.Japanese) {
            return "広告が準備されていません。もう一度お試しください";
        }
        return "Advertisement is not ready,please wait for a while and then try again.";
    }

    //广告已经用完了，多语言
    public string TimesOut(){
        SystemLanguage language = Application.systemLanguage;//获取当前系统语言
        //SystemLanguage.中国大陆,中国台湾,中国
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified)
        {
            return "观看视频广告的次数已经用完了。";
        }
        if (language == SystemLanguage.ChineseTraditional)
        {
            return "觀看視頻廣告的次數已經用完了。";
        }
        if (language == SystemLanguage.German) {
            return "Die Anzahl der Beobachtungsvideos AD wurde ausgelaufen.";
        }
        if (language == SystemLanguage.Korean) {
			return "동영상 시청 횟수가 다되었습니다.";
        }
        if (language == SystemLanguage.French){
			return "Le nombre de fois de regarder la vidéo AD a été épuisé.";
        }
        if (language == SystemLanguage.Japanese){
			return "ビデオADの視聴回数がなくなった。";
        }
        return "The number of times of watching video AD has been run out.";
    }

    //观看视频文本1
    public string VideoText1()
    {
        // The two button labels cover only Chinese, ChineseSimplified and Japanese;
        // ChineseTraditional gets English.
        SystemLanguage language = Application.systemLanguage;//获取当前系统语言
        //SystemLanguage.中国大陆,中国台湾,中国
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified)
        {
            return "观看视频";
        }
        if (language == SystemLanguage.Japanese)
        {
            return "ビデオを見る";
        }
        return "Watch Video";
    }

    //观看视频文本2
    public string VideoText2()
    {
        SystemLanguage language = Application.systemLanguage;//获取当前系统语言
        //SystemLanguage.中国大陆,中国台湾,中国
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified)
        {
            return "观看视频并下载";
        }
        if (language == SystemLanguage.Japanese)
        {
            return "ビデオを見てダウンロードして";
        }
        return "Watch the video and download";
    }

}
