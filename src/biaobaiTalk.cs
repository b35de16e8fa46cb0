using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class biaobaiTalk : MonoBehaviour {

    //语言和国家地区词典
    public static Dictionary<string, Dictionary<string, string>> langhuageDire = new Dictionary<string, Dictionary<string, string>>();

    public static biaobaiTalk instance;

    // Use this for initialization
    void Start () {
        instance = this;
        if (langhuageDire.Count == 0){
            newRead();
        }
	}

    //语言提取函数
    public static string getInfo(int gameID) {
        string country = string.Empty;
        SystemLanguage language = Application.systemLanguage;//获取手机操作系统当前语言

        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            country = "中国";
        }else if (language == SystemLanguage.Japanese){

            country = "日本";
        }else{
            country = "美国";
        }

        if (!langhuageDire.ContainsKey(string.Empty + gameID)){
            print("当前EXCEl里没有该游戏提示，请添加GameID--" + gameID);
            return string.Empty;
        }
        if (!langhuageDire[string.Empty + gameID].ContainsKey(country)){
            print("当前EXCEl里没有该国家提示，请添加Contury--"+country);
            return string.Empty;
        }
        return langhuageDire[string.Empty + gameID][country];
    }

    //读取XML
    void newRead(){
        XmlDocument doc = new XmlDocument();//实例化一个xmlDocument类的对象并将xml文件里面的内容加载进来
        doc.XmlResolver = null;
        TextAsset text = Resources.Load("Data/biaobaiPanel") as TextAsset;
        doc.LoadXml(text.text);
        
        XmlNodeList nl = null;
        foreach (XmlNode x in doc.LastChild.ChildNodes){
            if (x.Attributes.Count > 0){
                if (x.Attributes[0].Value == "Sheet1"){
                    nl = x.FirstChild.ChildNodes;
                }
            }
        }

        if (nl != null) {
            int i = 0;
            foreach (XmlNode nl2 in nl){
                if (nl2.Name == "Row"){
                    i++;
                    if (i == 1){
                        continue;
                    }
                    if (nl2.ChildNodes[0] != null && nl2.ChildNodes[0].ChildNodes[0] != null)
                    {
                        Dictionary<string, string> tem = new Dictionary<string, string>();

                        string ID = nl2.ChildNodes[0].ChildNodes[0].InnerText;//获取根元素的对应属性的数据
                        string Contury = nl2.ChildNodes[1].ChildNodes[0].InnerText;
                        string info = nl2.ChildNodes[2].ChildNodes[0].InnerText;

                        tem.Add(Contury, info);

                        if (ID == string.Empty){
                            return;
                        }
                        if (!langhuageDire.ContainsKey(ID)){
                            langhuageDire.Add(ID, tem);
                        }else{
                            if (!langhuageDire[ID].ContainsKey(Contury)){
                                langhuageDire[ID].Add(Contury, info);
                            }else{
                                langhuageDire[ID][Contury] = info;
                            }
                        }
                    }
                }
            }
        }
    }
}
