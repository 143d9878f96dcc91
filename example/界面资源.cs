// The start's UI pieces: the save button and map card prefabs, the 地图 assets, the click sound,
// the damage and heal numbers, the speech bubble, and the builders the scenes share.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class 界面资源
{
    public static void 注册()
    {
        Host.AddResource("点击音效", new AudioClip());
        Host.AddResource("击中音效", new AudioClip());

        GameObject 存档 = 构建.预制("UI/存档");
        界面(存档);
        存档.AddComponent<Image>();
        存档.AddComponent<Button>().onClick.AddListener(存档.AddComponent<存档按钮>().读取存档);
        存档.AddComponent<按钮视觉效果>();
        文本(存档, "名称");

        GameObject 地图卡 = 构建.预制("UI/地图");
        界面(地图卡);
        地图卡.AddComponent<Image>();
        文本(地图卡, "名称");
        文本(地图卡, "关卡");

        // A new save's first map line has an empty name, so its asset sits at "地图/".
        加地图("", "初始之地");
        加地图("雪原", "雪原");

        foreach (string 路径 in new[] { "伤害数值", "治疗数值" })
        {
            GameObject 数值 = 构建.预制(路径);
            文本(数值, "数值");
        }

        GameObject 台词 = 构建.预制("台词");
        界面(台词);
        文本(台词, "文本");
        界面(构建.子(台词, "气泡")).gameObject.AddComponent<Image>();
    }

    static void 加地图(string 路径名, string 名称)
    {
        地图 地图 = ScriptableObject.CreateInstance<地图>();
        地图.name = 名称;
        地图.名称 = 名称;
        地图.贴图 = 构建.贴图(名称);
        Host.AddResource("地图/" + 路径名, 地图);
    }

    public static RectTransform 界面(GameObject 物体)
    {
        return 物体.AddComponent<RectTransform>();
    }

    public static TMP_Text 文本(GameObject 父, string 名称, string 内容 = "")
    {
        GameObject 物体 = 构建.子(父, 名称);
        界面(物体);
        TMP_Text 文本 = 物体.AddComponent<TMP_Text>();
        文本.text = 内容;
        return 文本;
    }

    /// <summary>
    /// A button named as the method it calls, with the hover and click-sound effect.
    /// </summary>
    public static Button 按钮(GameObject 父, string 名称, UnityAction 点击时)
    {
        GameObject 物体 = 构建.子(父, 名称);
        界面(物体);
        物体.AddComponent<Image>();
        Button 按钮 = 物体.AddComponent<Button>();
        按钮.onClick.AddListener(点击时);
        物体.AddComponent<按钮视觉效果>();
        文本(物体, "文本", 名称);
        return 按钮;
    }

    public static GameObject 摄像机()
    {
        GameObject 物体 = new GameObject("Main Camera");
        物体.AddComponent<Camera>();
        物体.transform.position = new Vector3(0, 0, -10);
        return 物体;
    }
}
