using UnityEngine;
using System.Collections;
using System;
using System.IO;
using UnityEngine.UI;

public class WRText : MonoBehaviour
{

    ArrayList infoall;

    public GUISkin skin;

    public static WRText instance;
    // Use this for initialization
    void Start()
    {
        instance = this;
        FileInfo fi = new FileInfo(Application.persistentDataPath + "//MyData.txt");
        if (!fi.Exists)
        {
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
            CreateFile(Application.persistentDataPath, "MyData.txt", "0");
        }
        infoall = LoadFile(Application.persistentDataPath, "MyData.txt");
    }

    /// <summary>
    /// Reloads the file on every call, so a value written by SetInfo is seen at once; index must be
    /// below the line count, or the ArrayList indexer throws.
    /// </summary>
    public bool GetInfo(int index)
    {
        infoall = LoadFile(Application.persistentDataPath, "MyData.txt");
        if ((string)infoall[index] == "1")
        {
            return true;
        }
        return false;
    }

    public void SetInfo(int index)
    {
        // Deleting first means the CreateFile calls below start a new file and then append,
        // instead of adding to the old lines.
        DeleteFile(Application.persistentDataPath, "MyData.txt");
        // Set before the loop so that an index from 2 to 5 already counts toward the four flags
        // checked below.
        infoall[index] = "1";

        bool flagZhi = false;
        bool flagXiang = false;
        bool flagHuo = false;
        bool flagKao = false;
        for (int i = 0; i < 7; i++)
        {
            if (i == 2 && (string)infoall[2] == "1")
            {
                flagZhi = true;
            }
            if (i == 3 && (string)infoall[3] == "1")
            {
                flagXiang = true;
            }
            if (i == 4 && (string)infoall[4] == "1")
            {
                flagHuo = true;
            }
            if (i == 5 && (string)infoall[5] == "1")
            {
                flagKao = true;
            }
            if (i == index)
            {
                CreateFile(Application.persistentDataPath, "MyData.txt", "1");
                infoall[i] = "1";
            }
            else if (i == 6)
            {
                if (flagZhi && flagXiang && flagHuo && flagKao)
                {
                    CreateFile(Application.persistentDataPath, "MyData.txt", "1");
                }
                else
                {
                    CreateFile(Application.persistentDataPath, "MyData.txt", "0");
                }
            }
            else
            {
                // Other lines are copied unchanged from infoall, which holds the file as last
                // loaded plus this call's change.
                CreateFile(Application.persistentDataPath, "MyData.txt", (string)infoall[i]);
            }

        }
    }


    void GetAllCJ()
    {
        // The loop runs from 2 to Count-3; with seven lines that covers 2, 3 and 4, and if none is
        // "0" it sets flag 5 through SetInfo.
        for (int i = 2; i < infoall.Count - 2; i++)
        {
            if ((string)infoall[i] == "0")
            {
                return;
            }
        }
        instance.SetInfo(5);
    }

    private void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        // LoadFile and DeleteFile join path and name with the same "//", so all three methods
        // address one file.
        FileInfo t = new FileInfo(path + "//" + name);
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            // An existing file is appended to and never truncated, which is why SetInfo deletes
            // the file before rewriting it.
            sw = t.AppendText();
        }
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }
    private ArrayList LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            // If the file cannot be opened, the method returns null rather than an empty list.
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception)
        {
            return null;
        }
        string line;
        ArrayList arrlist = new ArrayList();
        while ((line = sr.ReadLine()) != null)
        {
            arrlist.Add(line);
        }
        sr.Close();
        sr.Dispose();
        return arrlist;
    }
    private void DeleteFile(string path, string name)
    {
        File.Delete(path + "//" + name);
    }




}
