/*
 * Loads the text table in Resources "Data/biaobaiPanel" once, an XML spreadsheet export, into the
 * static languageDic. The table maps a game id string to a country key and then to a text. getInfo
 * picks one of three country keys from the system language and looks up the text for a game id. It
 * returns an empty string and prints a note when the id or the country is missing. Start fills the
 * dictionary only while it is empty, so the static data is shared by every instance.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class biaobaiTalk : MonoBehaviour {

    //语言和国家地区词典
    public static Dictionary<string, Dictionary<string, string>> languageDic = new Dictionary<string, Dictionary<string, string>>();

    public static biaobaiTalk instance;

    // Use this for initialization
    void Start () {
        instance = this;
        // If loading finds no Sheet1 and leaves the dictionary empty, the next instance's Start
        // tries again.
        if (languageDic.Count == 0){
            newRead();
        }
	}

    //语言提取函数
    public static string getInfo(int gameID) {
        string country = string.Empty;
        SystemLanguage language = Application.systemLanguage;//获取手机操作系统当前语言

        // All three Chinese variants share one key; every language other than Chinese and Japanese
        // uses the third key.
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            country = "中国";
        }else if (language == SystemLanguage.Japanese){

            country = "日本";
        }else{
            country = "美国";
        }

        // The int id is turned into a string key to match the text read from the XML cells.
        if (!languageDic.ContainsKey(string.Empty + gameID)){
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID);
            return string.Empty;
        }
        if (!languageDic[string.Empty + gameID].ContainsKey(country)){
            print("当前EXCEl里没有该国家提示，请添加Contury--"+country);
            return string.Empty;
        }
        return languageDic[string.Empty + gameID][country];
    }

    //读取XML
    void newRead(){
        XmlDocument doc = new XmlDocument();//实例化一个xmlDocument类的对象并将xml文件里面的内容加载进来
        // A null XmlResolver keeps LoadXml from fetching external DTDs or entities.
        doc.XmlResolver = null;
        TextAsset text = Resources.Load("Data/biaobaiPanel") as TextAsset;
        doc.LoadXml(text.text);
        
        XmlNodeList nodeList = null;
        // Picks the child of the document's last node whose first attribute is "Sheet1"; its first
        // child holds the rows. If no child matches, nodeList stays null and nothing is loaded.
        foreach (XmlNode sheet in doc.LastChild.ChildNodes){
            if (sheet.Attributes.Count > 0){
                if (sheet.Attributes[0].Value == "Sheet1"){
                    nodeList = sheet.FirstChild.ChildNodes;
                }
            }
        }

        if (nodeList != null) {
            int i = 0;
            foreach (XmlNode row in nodeList){
                if (row.Name == "Row"){
                    i++;
                    // The first Row is skipped as the header.
                    if (i == 1){
                        continue;
                    }
                    if (row.ChildNodes[0] != null && row.ChildNodes[0].ChildNodes[0] != null)
                    {
                        Dictionary<string, string> dicOneKey = new Dictionary<string, string>();

                        // Cells 0, 1 and 2 hold id, country and text, each read from its first
                        // child.
                        string id = row.ChildNodes[0].ChildNodes[0].InnerText;//获取根元素的对应属性的数据
                        string country = row.ChildNodes[1].ChildNodes[0].InnerText;
                        string info = row.ChildNodes[2].ChildNodes[0].InnerText;

                        dicOneKey.Add(country, info);

                        // An empty id ends the whole read, so rows after the first blank-id row
                        // are never loaded.
                        if (id == string.Empty){
                            return;
                        }
                        if (!languageDic.ContainsKey(id)){
                            languageDic.Add(id, dicOneKey);
                        }else{
                            // For a repeated id and country pair, the later row overwrites the
                            // earlier text.
                            if (!languageDic[id].ContainsKey(country)){
                                languageDic[id].Add(country, info);
                            }else{
                                languageDic[id][country] = info;
                            }
                        }
                    }
                }
            }
        }
    }
}
