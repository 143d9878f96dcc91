/*
 * Builds the map selection list from the current save's map file. The text before the full-width
 * colon on each line is taken as a map name, and one UI entry is spawned per name, filled with
 * that map's sprite, name and saved level. 通用 holds a level-to-bonus formula.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine.UI;
using UnityEngine;

public class 选择地图界面 : MonoBehaviour
{
    public Transform 选择区域;

    void Start()
    {
        List<string> 地图列表 = new List<string>();
        StreamReader reader = new StreamReader(new FileStream(
              System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档数据.当前存档名称 + "/地图.txt", FileMode.Open));
        string[] 数据 = reader.ReadToEnd().Split("\n");
        reader.Close();
        reader.Dispose();
        foreach (string i in 数据)
        {
            // Lines without the colon are skipped, and a trailing carriage return never reaches
            // the name because only the part before the colon is kept.
            if (i.IndexOf("：") < 0)
                continue;
            地图列表.Add(i.Substring(0, i.IndexOf("：")));
        }

        foreach (string name in 地图列表)
        {
            地图 地图 = Resources.Load<地图>("地图/" + name);
            GameObject 地图UI = Instantiate(Resources.Load<GameObject>("UI/地图"), 选择区域);
            地图UI.GetComponent<Image>().sprite = 地图.贴图;
            地图UI.transform.Find("名称").GetComponent<TMP_Text>().text = 地图.名称;
            地图UI.transform.Find("关卡").GetComponent<TMP_Text>().text = "Level " + 存档数据.获取地图关卡(存档数据.当前存档名称, name);
        }
    }
}


public class 通用
{
    public static float 获取升级增加百分比(int 当前等级)
    {
        // Integer division raises the bonus every three levels: levels 1–3 give 0.25, 4–6 give 0.5
        // and 7 gives 0.75.
        return ((当前等级 - 1) / 3 + 1) * 0.25f;
    }
}
