// The scenes 主菜单 and 选择地图, built as Unity would load them: the objects are made inactive,
// their fields set, then activated so Awake sees the values.
using TMPro;
using UnityEngine;

public static partial class 场景
{
    public static void 主菜单()
    {
        界面资源.摄像机();
        GameObject 画布 = new GameObject("画布");
        画布.SetActive(false);
        界面资源.界面(画布);
        GameObject 菜单物体 = 构建.子(画布, "主菜单");
        主菜单 菜单 = 菜单物体.AddComponent<主菜单>();
        GameObject 输入框 = 构建.子(菜单物体, "创建存档名称输入框");
        界面资源.界面(输入框);
        菜单.创建存档名称输入框 = 输入框.AddComponent<TMP_InputField>();
        GameObject 区域 = 构建.子(菜单物体, "存档显示区域");
        菜单.存档显示区域 = 界面资源.界面(区域);
        界面资源.按钮(菜单物体, "开始游戏", 菜单.开始游戏);
        界面资源.按钮(菜单物体, "退出游戏", 菜单.退出游戏);
        界面资源.按钮(菜单物体, "创建存档", 菜单.创建存档);
        画布.SetActive(true);
    }

    public static void 选择地图()
    {
        界面资源.摄像机();
        GameObject 画布 = new GameObject("画布");
        画布.SetActive(false);
        界面资源.界面(画布);
        GameObject 界面物体 = 构建.子(画布, "选择地图界面");
        选择地图界面 界面 = 界面物体.AddComponent<选择地图界面>();
        界面.选择区域 = 界面资源.界面(构建.子(界面物体, "选择区域"));
        画布.SetActive(true);
    }
}
