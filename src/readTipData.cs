/*
 * Looks up a help text by level, page and device language. On the first call it loads the table
 * into a dictionary keyed by id, then by country. The three Chinese language values map to 中国,
 * Japanese maps to 日本, and any other language maps to USA.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// 帮助页文字: its own table Resources "Data/tipData" (SpreadsheetML, Sheet1, columns
/// country, id, text as in OtherInfo), read on the first call. The id column is level*100+page.
/// </summary>
public class readTipData
{
    static Dictionary<string, Dictionary<string, string>> languageDic;

    public static string getInfo(int level, int page)
    {
        if (languageDic == null)
        {
            newRead();
        }
        string country;
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            country = "中国";
        }
        else if (language == SystemLanguage.Japanese)
        {
            country = "日本";
        }
        else
        {
            country = "USA";
        }
        // Level 3, page 2 gives "302". Pages must stay below 100, because level 1, page 100 would
        // give "200", the id of level 2, page 0.
        string id = string.Empty + (level * 100 + page);
        if (!languageDic.ContainsKey(id))
        {
            Debug.Log("当前EXCEl里没有该帮助提示，请添加ID--" + id);
            return string.Empty;
        }
        if (!languageDic[id].ContainsKey(country))
        {
            Debug.Log("当前EXCEl里没有该国家提示，请添加Contury--" + country);
            return string.Empty;
        }
        return languageDic[id][country];
    }

    static void newRead()
    {
        // This is assigned before the load, so a missing asset leaves an empty table that is never
        // read again.
        languageDic = new Dictionary<string, Dictionary<string, string>>();
        TextAsset textAsset = Resources.Load("Data/tipData") as TextAsset;
        if (textAsset == null)
        {
            Debug.Log("没有找到 Data/tipData");
            return;
        }
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(textAsset.text);
        // LastChild is the workbook element. Only sheets whose first attribute is Sheet1 are read,
        // and their first child is taken as the table.
        foreach (XmlNode sheet in xmlDoc.LastChild.ChildNodes)
        {
            if (sheet.Attributes == null || sheet.Attributes.Count == 0 || sheet.Attributes[0].Value != "Sheet1")
            {
                continue;
            }
            bool header = true;
            foreach (XmlNode row in sheet.FirstChild.ChildNodes)
            {
                if (row.Name != "Row" || row.ChildNodes.Count < 3) continue;
                // The first row with at least three cells is the header, and shorter rows are
                // skipped. When an id and country repeat, the last text wins.
                if (header) { header = false; continue; }
                string country = row.ChildNodes[0].InnerText;
                string id = row.ChildNodes[1].InnerText;
                if (!languageDic.ContainsKey(id))
                {
                    languageDic.Add(id, new Dictionary<string, string>());
                }
                languageDic[id][country] = row.ChildNodes[2].InnerText;
            }
        }
    }
}
