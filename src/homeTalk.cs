/*
 * Loads per-game hint texts from an XML spreadsheet resource into a static two-level dictionary,
 * from game ID to region key to text, and looks them up by device language. Start fills the
 * dictionary only while it is empty, so the data is read once per run and shared by all instances.
 * getInfo returns an empty string for every ID until loading has happened.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
public class homeTalk : MonoBehaviour
{
    public static homeTalk instance;
   /// <summary>
   /// The outer key is the game ID as text and the inner key is a region string chosen by getInfo;
   /// later rows overwrite earlier ones with the same pair.
   /// </summary>
   public static Dictionary<string, Dictionary<string, string>> languageDic = new Dictionary<string, Dictionary<string, string>>();
    void Start()
    {
        instance = this;
        if (languageDic.Count == 0)
        {
            newRead();
        }
    }

    public static string getInfo(int gameID)
    {
        string country=string.Empty;
        // All three Chinese variants share one region key, Japanese has its own, and every other
        // language uses the default key; a German device, for example, reads the default entry.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                country = "中国";
                break;
            case SystemLanguage.Japanese:
                country = "日本";
                break;
            default:
                country = "美国";
                break;
        }
        // A missing game or region logs a message and yields an empty string instead of throwing.
        if (!languageDic.ContainsKey(gameID + string.Empty))
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID);
            return string.Empty;
        }
        else
        {
            if (!languageDic[gameID + string.Empty].ContainsKey(country))
            {
                print("当前EXCEl里没有该国家提示，请添加Contury--" + country);
                return string.Empty;
            }
            else
            {
                return languageDic[gameID + string.Empty][country];
            }
        }
    }
    void newRead()
    {
        XmlDocument doc=new XmlDocument();
        TextAsset textAsset = Resources.Load("Data/homeTalk") as TextAsset;
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = null;
        // Takes the rows of the last child whose first attribute is "Sheet1"; if no such child
        // exists, nothing is loaded.
        foreach (XmlNode sheet in doc.LastChild.ChildNodes)
        {
            if(sheet.Attributes.Count>0)
            {
                if (sheet.Attributes[0].Value == "Sheet1")
                {
                    nodeList = sheet.FirstChild.ChildNodes;
                }
            }
        }
        if(nodeList!=null)
        {
            int i = 0;
            foreach (XmlNode row in nodeList)
            {
                if (row.Name == "Row")
                {
                    i++;
                    // The first Row is a header and is skipped.
                    if (i == 1)
                    {
                        continue;
                    }
                    if (row.ChildNodes[0] != null && row.ChildNodes[0].ChildNodes[0]!=null)
                    {
                        Dictionary<string, string> dicOneKey = new Dictionary<string, string>();
                        // Cells are read by position: game ID, then region key, then text.
                        string gameid= row.ChildNodes[0].ChildNodes[0].InnerText;
                        string country = row.ChildNodes[1].ChildNodes[0].InnerText;
                        string langInfo = row.ChildNodes[2].ChildNodes[0].InnerText;
                        dicOneKey.Add(country, langInfo);
                        // A row with an empty game ID ends loading, so no rows after it are read.
                        if (gameid == string.Empty)
                        {
                            return;
                        }
                        if (!languageDic.ContainsKey(gameid))
                        {
                            languageDic.Add(gameid, dicOneKey);
                        }
                        else
                        {
                            if (!languageDic[gameid].ContainsKey(country))
                            {
                                languageDic[gameid].Add(country, langInfo);
                            }
                            else
                            {
                                languageDic[gameid][country]= langInfo;
                            }
                        }
                    }
                }
            }
        }
    }

}
