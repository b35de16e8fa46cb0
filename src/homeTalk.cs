using System.Collections.Generic;
using UnityEngine;
using System.Xml;
public class homeTalk : MonoBehaviour
{
    public static homeTalk instance;
   /// <summary>
   /// Static, so the parsed table lives across scenes and is loaded only once per run.
   /// </summary>
   public static Dictionary<string, Dictionary<string, string>> langhuageDire = new Dictionary<string, Dictionary<string, string>>();
    void Start()
    {
        instance = this;
        // This skips the re-parse when another instance has already filled the table.
        if (langhuageDire.Count == 0)
        {
            newRead();
        }
    }

    /// <summary>
    /// Picks a country key from the system language. Any language other than Chinese or Japanese
    /// falls back to the US entry. Returns an empty string when the key is missing.
    /// </summary>
    public static string getInfo(int gameID)
    {
        string contury=string.Empty;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                contury = "中国";
                break;
            case SystemLanguage.Japanese:
                contury = "日本";
                break;
            default:
                contury = "美国";
                break;
        }
        if (!langhuageDire.ContainsKey(gameID + string.Empty))
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID);
            return string.Empty;
        }
        else
        {
            if (!langhuageDire[gameID + string.Empty].ContainsKey(contury))
            {
                print("当前EXCEl里没有该国家提示，请添加Contury--" + contury);
                return string.Empty;
            }
            else
            {
                return langhuageDire[gameID + string.Empty][contury];
            }
        }
    }
    void newRead()
    {
        XmlDocument doc=new XmlDocument();
        // Reads a spreadsheet saved as XML. It looks for the worksheet named "Sheet1" and takes
        // the rows of its first child table.
        TextAsset textAsset = Resources.Load("Data/homeTalk") as TextAsset;
        doc.LoadXml(textAsset.text);
        XmlNodeList nodeList = null;
        foreach (XmlNode n in doc.LastChild.ChildNodes)
        {
            if(n.Attributes.Count>0)
            {
                if (n.Attributes[0].Value == "Sheet1")
                {
                    nodeList = n.FirstChild.ChildNodes;
                }
            }
        }
        if(nodeList!=null)
        {
            int i = 0;
            foreach (XmlNode n in nodeList)
            {
                if (n.Name == "Row")
                {
                    i++;
                    // The first row is the header and holds no data.
                    if (i == 1)
                    {
                        continue;
                    }
                    if (n.ChildNodes[0] != null && n.ChildNodes[0].ChildNodes[0]!=null)
                    {
                        Dictionary<string, string> dicNoeKey = new Dictionary<string, string>();
                        string gameid= n.ChildNodes[0].ChildNodes[0].InnerText;
                        // Each row needs at least three cells: id, country and text. Fewer cells
                        // throw here.
                        string contury = n.ChildNodes[1].ChildNodes[0].InnerText;
                        string langInfo = n.ChildNodes[2].ChildNodes[0].InnerText;
                        dicNoeKey.Add(contury, langInfo);
                        // A row with an empty id stops the whole parse, so any rows after it are
                        // never read.
                        if (gameid == string.Empty)
                        {
                            return;
                        }
                        if (!langhuageDire.ContainsKey(gameid))
                        {
                            langhuageDire.Add(gameid, dicNoeKey);
                        }
                        else
                        {
                            if (!langhuageDire[gameid].ContainsKey(contury))
                            {
                                langhuageDire[gameid].Add(contury, langInfo);
                            }
                            else
                            {
                                // When the same country and id appear again, the later row wins.
                                langhuageDire[gameid][contury]= langInfo;
                            }
                        }
                    }
                }
            }
        }
    }

}
