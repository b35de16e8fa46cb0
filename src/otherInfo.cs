/*
 * Loads a spreadsheet stored as XML in Resources/Data/OtherInfo into a static two-level
 * dictionary, keyed by game ID and then by country label, and serves strings from it according to
 * the device language. Awake fills the table only while it is empty, so later instances reuse it.
 * getInfo returns empty strings until the table has been filled. Chinese variants map to the 中国
 * label, Japanese to 日本, and every other language to USA.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class otherInfo : MonoBehaviour {

    public static otherInfo instance;

    void Awake()
    {
        instance = this;
        if (languageDic.Count == 0)
        {
            newRead();
        }
    }

    public static string getInfo(int gameID)
    {
        string gameCountry = string.Empty;
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            gameCountry = "中国";
        }
        else if (language == SystemLanguage.Japanese)
        {
            gameCountry = "日本";
        }
        else
        {
            gameCountry = "USA";
        }
       
        // Keys are stored as strings, so the int ID is converted to text; a missing ID or country
        // is logged and gives an empty string.
        if (!languageDic.ContainsKey(string.Empty+gameID))
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--"+gameID);
            return string.Empty;
        }
        if (!languageDic[string.Empty + gameID].ContainsKey(gameCountry))
        {
            print("当前EXCEl里没有该国家提示，请添加Contury--" + gameCountry);
            return string.Empty;
        }
        return languageDic[string.Empty + gameID][gameCountry];
    }

    /// <summary>
    /// The outer key is the ID text from the row's second cell, the inner key the country text from
    /// the first cell, and the value the text from the third.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> languageDic = new Dictionary<string, Dictionary<string, string>>();


    void newRead()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load("Data/OtherInfo") as TextAsset;
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList nodeList = null;
        // Takes the child of the document's last node whose first attribute is Sheet1; if several
        // match, the last one wins.
        foreach (XmlNode sheet in xmlDoc.LastChild.ChildNodes)
        {
            if (sheet.Attributes.Count > 0 && sheet.Attributes[0].Value == "Sheet1")
            {
                 nodeList = sheet.FirstChild.ChildNodes;
            }
        }           

        if (nodeList != null)
        {
            int first = 0;
            foreach (XmlNode row in nodeList)
            {
                if (row.Name == "Row")
                {
                    // Only Row elements are counted, and the first of them is skipped.
                    first++;
                    if (first == 1)
                    {
                        continue;
                    }
                    // Rows whose first cell has no child are skipped; the second and third cells
                    // are read without a check, so each data row needs three cells, each with a
                    // child.
                    if (row.ChildNodes[0] != null && row.ChildNodes[0].ChildNodes[0] != null)
                    {
                        Dictionary<string, string> dicOneKey = new Dictionary<string, string>();
                        string country = row.ChildNodes[0].ChildNodes[0].InnerText;
                        string id = row.ChildNodes[1].ChildNodes[0].InnerText;
                        string des = row.ChildNodes[2].ChildNodes[0].InnerText;
                        dicOneKey.Add(country, des);

                        // An empty country ends the whole load, so rows after it are never read.
                        if (country == string.Empty)
                        {
                            return;
                        }

                        // A new ID takes the one-entry dictionary built above. For an existing ID
                        // the country is added, or overwritten if already present: rows (USA, 1,
                        // a) then (USA, 1, b) leave languageDic["1"]["USA"] as b.
                        if (!languageDic.ContainsKey(id))
                        {
                            languageDic.Add(id, dicOneKey);
                        }
                        else
                        {
                            if (!languageDic[id].ContainsKey(country))
                            {
                                languageDic[id].Add(country, des);
                            }
                            else
                            {
                                
                                languageDic[id][country] = des;
                            }
                        }
                        
                    }
                    
                }


            }
        }
    }


}
