using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class otherInfo : MonoBehaviour {

    public static otherInfo instance;

    void Awake()
    {
        instance = this;
        if (langhuageDire.Count == 0)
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
       
        if (!langhuageDire.ContainsKey(string.Empty+gameID))
        {
            print("当前EXCEl里没有该游戏提示，请添加GameID--"+gameID);
            return string.Empty;
        }
        if (!langhuageDire[string.Empty + gameID].ContainsKey(gameCountry))
        {
            print("当前EXCEl里没有该国家提示，请添加Contury--" + gameCountry);
            return string.Empty;
        }
        return langhuageDire[string.Empty + gameID][gameCountry];
    }

    public static Dictionary<string, Dictionary<string, string>> langhuageDire = new Dictionary<string, Dictionary<string, string>>();


    void newRead()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = Resources.Load("Data/OtherInfo") as TextAsset;
        xmlDoc.LoadXml(textAsset.text);

        XmlNodeList xns = null;
        foreach (XmlNode xn in xmlDoc.LastChild.ChildNodes)
        {
            if (xn.Attributes.Count > 0 && xn.Attributes[0].Value == "Sheet1")
            {
                 xns = xn.FirstChild.ChildNodes;
            }
        }           

        if (xns != null)
        {
            int first = 0;
            foreach (XmlNode xn in xns)
            {
                if (xn.Name == "Row")
                {
                    first++;
                    if (first == 1)
                    {
                        continue;
                    }
                    if (xn.ChildNodes[0] != null && xn.ChildNodes[0].ChildNodes[0] != null)
                    {
                        Dictionary<string, string> di = new Dictionary<string, string>();
                        string ch = xn.ChildNodes[0].ChildNodes[0].InnerText;
                        string id = xn.ChildNodes[1].ChildNodes[0].InnerText;
                        string des = xn.ChildNodes[2].ChildNodes[0].InnerText;
                        di.Add(ch, des);

                        if (ch == string.Empty)
                        {
                            return;
                        }

                        if (!langhuageDire.ContainsKey(id))
                        {
                            langhuageDire.Add(id, di);
                        }
                        else
                        {
                            if (!langhuageDire[id].ContainsKey(ch))
                            {
                                langhuageDire[id].Add(ch, des);
                            }
                            else
                            {
                                
                                langhuageDire[id][ch] = des;
                            }
                        }
                        
                    }
                    
                }


            }
        }
    }


}
