// The scene 游玩场景: the camera that follows the player, 全局 with the bars, menu and fail screen
// and the seven 人物信息, the in-game avatar, the character choice panel, the touch buttons, and
// 玩家输入.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class 场景
{
    /// <summary>
    /// Builds the play scene: a camera that follows with a 0.2 delay, the input object, then one
    /// canvas holding the global bars and menus, the play screen with its avatar, the character
    /// choice panel and the touch buttons.
    /// </summary>
    public static void 游玩场景()
    {
        界面资源.摄像机().AddComponent<摄像机跟随>().延迟时间 = 0.2f;
        new GameObject("玩家输入").AddComponent<玩家输入>();

        GameObject 画布 = new GameObject("画布");
        // Kept inactive until the end of this method, so the components added under it wake only
        // once their fields are set and their children exist.
        画布.SetActive(false);
        界面资源.界面(画布);

        GameObject 全局物体 = 构建.子(画布, "全局");
        全局 全局 = 全局物体.AddComponent<全局>();
        全局.玩家生命条 = 建属性条(全局物体, "玩家生命条", false);
        全局.玩家饥饿条 = 建属性条(全局物体, "玩家饥饿条", false);
        全局.玩家能量条 = 建属性条(全局物体, "玩家能量条", true);
        全局.菜单 = 构建.子(全局物体, "菜单");
        界面资源.界面(全局.菜单);
        // The global:: prefix names the type 全局 and its static members, not the local variable of
        // the same name.
        界面资源.按钮(全局.菜单, "关闭菜单", global::全局.关闭菜单);
        界面资源.按钮(全局.菜单, "重新开始", global::全局.重新开始);
        界面资源.按钮(全局.菜单, "回到主菜单", global::全局.回到主菜单);
        全局.菜单.SetActive(false);
        全局.失败界面 = 构建.子(全局物体, "失败界面");
        界面资源.界面(全局.失败界面);
        界面资源.文本(全局.失败界面, "失败", "失败");
        界面资源.按钮(全局.失败界面, "重新开始", global::全局.重新开始);
        界面资源.按钮(全局.失败界面, "回到主菜单", global::全局.回到主菜单);
        全局.失败界面.SetActive(false);
        // Filled from the list that 角色资源.注册 builds, so that must run first; a null list makes
        // AddRange throw.
        全局._可选人物.AddRange(角色资源.人物信息组);
        界面资源.按钮(画布, "打开菜单", global::全局.打开菜单);

        GameObject 游玩界面 = 构建.子(画布, "游玩界面");
        界面资源.界面(游玩界面);
        游玩界面.AddComponent<游玩界面>();
        GameObject 头像 = 构建.子(游玩界面, "头像");
        界面资源.界面(头像);
        头像.AddComponent<头像>();
        // The avatar's Image sits on a child that is also named "头像", under the 头像 component's
        // object.
        界面资源.界面(构建.子(头像, "头像")).gameObject.AddComponent<Image>();

        GameObject 选择界面 = 构建.子(画布, "人物选择界面");
        界面资源.界面(选择界面);
        人物选择界面 选择 = 选择界面.AddComponent<人物选择界面>();
        GameObject 选择头像 = 构建.子(选择界面, "头像");
        界面资源.界面(选择头像);
        界面资源.界面(构建.子(选择头像, "头像")).gameObject.AddComponent<Image>();
        界面资源.文本(选择界面, "名称");
        界面资源.界面(构建.子(选择界面, "大图")).gameObject.AddComponent<Image>();
        界面资源.文本(选择界面, "特点");
        界面资源.文本(选择界面, "介绍");
        // One bar per attribute, named for example "属性评分条-射程", with its 属性名称, name text, score
        // text and fill image.
        foreach (string 属性 in new[] { "生命", "输出", "射程", "速度" })
        {
            GameObject 条 = 构建.子(选择界面, "属性评分条-" + 属性);
            界面资源.界面(条);
            条.AddComponent<评分条>().属性名称 = 属性;
            界面资源.文本(条, "属性名称");
            界面资源.文本(条, "评分");
            界面资源.界面(构建.子(条, "评分条")).gameObject.AddComponent<Image>();
        }
        界面资源.按钮(选择界面, "选择上一个人物", 选择.选择上一个人物);
        界面资源.按钮(选择界面, "选择下一个人物", 选择.选择下一个人物);
        界面资源.按钮(选择界面, "开始游戏", 选择.开始游戏);

        // The touch buttons show only on handheld devices.
        GameObject 手机按钮 = 构建.子(画布, "手机按钮");
        界面资源.界面(手机按钮);
        手机按钮.AddComponent<指定设备显示>().显示设备.Add(DeviceType.Handheld);
        // One button per 输入类型 value, named by the value, so the click, down and up commands can
        // find it by that name.
        foreach (输入类型 类型 in Enum.GetValues<输入类型>())
        {
            GameObject 按钮 = 构建.子(手机按钮, 类型.ToString());
            界面资源.界面(按钮);
            按钮.AddComponent<Image>();
            按钮.AddComponent<手机输入>().输入类型 = 类型;
        }

        画布.SetActive(true);
    }

    /// <summary>
    /// A 300×30 bar with its "过渡" and "填充" images; 视图 reads their fill amounts by these child
    /// names. Only the energy bar gets the 技能线 child.
    /// </summary>
    static 属性条 建属性条(GameObject 父, string 名称, bool 技能线)
    {
        GameObject 物体 = 构建.子(父, 名称);
        界面资源.界面(物体).sizeDelta = new Vector2(300, 30);
        属性条 条 = 物体.AddComponent<属性条>();
        条.过渡时间 = 0.5f;
        界面资源.界面(构建.子(物体, "过渡")).gameObject.AddComponent<Image>();
        界面资源.界面(构建.子(物体, "填充")).gameObject.AddComponent<Image>();
        if (技能线)
            界面资源.界面(构建.子(物体, "技能线"));
        return 条;
    }
}
