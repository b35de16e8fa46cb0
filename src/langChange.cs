/*
 * Returns short UI texts in the device language, choosing from Application.systemLanguage each
 * time a method is called. Every method falls back to English for any language it does not list,
 * and the lists differ. The level and unlock texts cover Chinese, German, Korean, French and
 * Japanese. The tips and good-rating texts add Russian. The review text covers only Chinese, and
 * the store texts cover only Chinese and Japanese.
 */
using UnityEngine;
public static class langChange
{
    /// <summary>
    /// ChineseSimplified and Chinese share the simplified text, while ChineseTraditional gets its
    /// own.
    /// </summary>
    public static string GetPassLastLevelText()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                return "必须先打通上一关";
            case SystemLanguage.ChineseTraditional:
                return "必須先打通上一關";
            case SystemLanguage.German:
                return "Wir müssen über die Hürde";
            case SystemLanguage.Korean:
                return "우리는 장애물을 통과해야한다";
            case SystemLanguage.French:
                return "Nous devons franchir l'obstacle";
            case SystemLanguage.Japanese:
                return "私たちは、ハードルを乗り越える必要があります";
            default:
                return "You have to get through the last level";
        }
    }
    /// <summary>
    /// Same language set as GetPassLastLevelText, with simplified and traditional Chinese texts
    /// kept apart.
    /// </summary>
    public static string GetUnlockInAdvanceText()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                return "提前解锁";
            case SystemLanguage.ChineseTraditional:
                return "提前解鎖";
            case SystemLanguage.German:
                return "Schalte Voraus";
            case SystemLanguage.Korean:
                return "미리 잠금 해제";
            case SystemLanguage.French:
                return "Déverrouillez avance";
            case SystemLanguage.Japanese:
                return "事前のロックを解除";
            default:
                return "Unlock in advance";
        }
    }
    /// <summary>
    /// The coin amount is only stated in the text; nothing here charges coins.
    /// </summary>
    public static string GetEachTipsText()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                return "五个金币可以解锁一页提示";
            case SystemLanguage.Chinese:
                return "五个金币可以解锁一页提示";
            case SystemLanguage.ChineseTraditional:
                return "五個金幣可以解鎖一頁提示";
            case SystemLanguage.German:
                return "Die Freischaltung jeder Seite erfordert 5 Goldmünzen";
            case SystemLanguage.Korean:
                return "각 페이지의 잠금을 해제하려면 5 개의 금화가 필요합니다.";
            case SystemLanguage.French:
                return "Débloquer chaque page nécessite 5 pièces d'or";
            case SystemLanguage.Japanese:
                return "各ページのロックを解除するには5個の金貨が必要です";
            case SystemLanguage.Russian:
                return "5 золото отпереть один подсказка";
            default:
                return "Each tips can be unlocked with 5 gold coins";
        }
    }
    /// <summary>
    /// All three Chinese variants return the same text, and every other language gets English.
    /// </summary>
    public static string PJToGetCoins()
    {


        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
                return "评论游戏";
            case SystemLanguage.Chinese:
                return "评论游戏";
            case SystemLanguage.ChineseTraditional:
                return "评论游戏";
            default:
                return "Review game";
        }
    }
    /// <summary>
    /// Russian is covered here and in GetEachTipsText, but not in the level and unlock texts.
    /// </summary>
    public static string GetFreeGoldPJText()
    {

        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                return "给个好评";
            case SystemLanguage.ChineseTraditional:
                return "給個好評";
            case SystemLanguage.German:
                return "Geben sie ein Großes lob";
            case SystemLanguage.Korean:
                return "여기 개 호평";
            case SystemLanguage.French:
                return "- un éloge";
            case SystemLanguage.Japanese:
                return "好評を与える";
            case SystemLanguage.Russian:
                return "дать  высокую оценку";
            default:
                return "Give a good opinion";
        }
    }

    /// <summary>
    /// All three Chinese variants share one text here, as in the other two store texts.
    /// </summary>
    public static string GetstoreDetil1()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                return "20个金币";
            case SystemLanguage.Japanese:
                return "20個の金貨";
            default:
                return "20 gold coins";
        }
    }
    /// <summary>
    /// Japanese gets its own wording, and every non-Chinese, non-Japanese language gets the English
    /// text.
    /// </summary>
    public static string GetstoreDetil_curLevel()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                return "当前关卡";
            case SystemLanguage.Japanese:
                return "現在のステージ";
            default:
                return "Current level";
        }
    }

    /// <summary>
    /// Same three-way split as the other store texts: Chinese, Japanese, then English for
    /// everything else.
    /// </summary>
    public static string GetstoreDetil2()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                return "所有关卡";
            case SystemLanguage.Japanese:
                return "すべてのステージ";
            default:
                return "All levels";
        }
    }



}
