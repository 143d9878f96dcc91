// The start's short text view of the running game.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Called by 程序 after each command: a header line, the visible UI, the player and what is near,
/// then the block and monster counts.
/// </summary>
public static class 视图
{
    static string 数(float 值)
    {
        // At most two decimals, with no trailing zeros and a dot: 1.256 gives "1.26", 3.0 gives
        // "3", 0.5 gives "0.5".
        return 值.ToString("0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The burn, freeze and stun values that are above 0.
    /// </summary>
    static string 状态(GameObject 物体)
    {
        string 文字 = "";
        // Each status is checked for its component first, so a creature that lacks one of them is
        // still shown.
        if (物体.GetComponent<燃烧>() && 物体.GetComponent<燃烧>().燃烧值 > 0)
            文字 += " 燃烧 " + 数(物体.GetComponent<燃烧>().燃烧值);
        if (物体.GetComponent<冰冻>() && 物体.GetComponent<冰冻>().冰冻值 > 0)
            文字 += " 冰冻 " + 数(物体.GetComponent<冰冻>().冰冻值);
        if (物体.GetComponent<光眩晕>() && 物体.GetComponent<光眩晕>().眩晕值 > 0)
            文字 += " 眩晕 " + 数(物体.GetComponent<光眩晕>().眩晕值);
        return 文字;
    }

    public static string 文本()
    {
        var 输出 = new StringBuilder();
        输出.Append("== 场景 ").Append(Host.SceneName).Append(" | 时间 ").Append(数(Time.time)).Append(" s");
        // Shown only when time runs at a rate other than 1, as when paused at 0.
        if (Time.timeScale != 1)
            输出.Append(" | timeScale ").Append(数(Time.timeScale));
        输出.AppendLine();
        var 界面 = new List<string>();
        int 方块数 = 0;
        // Sorted by name, so the monster counts print in the same order on every view.
        var 怪物数 = new SortedDictionary<string, int>();
        // A single pass over the active objects gathers the UI entries, the block count and the
        // living AI counts.
        foreach (GameObject 物体 in Host.SceneObjects())
        {
            if (!物体.activeInHierarchy)
                continue;
            if (物体.GetComponent<方块>())
                方块数++;
            // An AI object counts unless its 生命 says it is dead; one without 生命 counts too. Names
            // lose "(Clone)", so two "野猪(Clone)" print as 野猪×2.
            if (物体.GetComponent<AI>() && !(物体.GetComponent<生命>() && 物体.GetComponent<生命>().已死亡))
            {
                string 名称 = 物体.name.Replace("(Clone)", "");
                怪物数[名称] = 怪物数.GetValueOrDefault(名称) + 1;
            }
            if (物体.GetComponent<Button>())
                界面.Add("[" + 物体.name + "]");
            TMP_Text 文字 = 物体.GetComponent<TMP_Text>();
            // Empty labels are skipped, but an input field is always listed, in quotes even when
            // empty.
            if (文字 && 文字.text != "")
                界面.Add(物体.name + "=" + 文字.text);
            TMP_InputField 输入框 = 物体.GetComponent<TMP_InputField>();
            if (输入框)
                界面.Add(物体.name + "=\"" + 输入框.text + "\"");
            属性条 条 = 物体.GetComponent<属性条>();
            // Fill then transition, for example "玩家生命条 0.8/1" while the transition still trails a
            // hit; a bar without both children makes Find return null and this line throw.
            if (条)
                界面.Add(物体.name + " " + 数(条.transform.Find("填充").GetComponent<Image>().fillAmount) + "/" + 数(条.transform.Find("过渡").GetComponent<Image>().fillAmount));
            评分条 评分 = 物体.GetComponent<评分条>();
            if (评分)
                界面.Add(物体.name + " " + 评分.评分 + "/6");
        }
        // Entries are joined by two spaces on one line.
        if (界面.Count > 0)
            输出.Append("界面: ").AppendLine(string.Join("  ", 界面));
        GameObject 玩家 = 全局.玩家;
        if (玩家)
        {
            输出.Append("玩家 ").Append(玩家.name.Replace("(Clone)", ""))
                .Append(" 位置 (").Append(数(玩家.transform.position.x)).Append(", ").Append(数(玩家.transform.position.y)).Append(")")
                .Append(" 朝向 ").Append(玩家.transform.eulerAngles.y > 90 ? "左" : "右");
            状态图 状态图 = 玩家.GetComponent<状态图>();
            if (状态图 && 状态图.当前状态 != null)
                输出.Append(" 状态 ").Append(状态图.当前状态.名称);
            // A hidden player is still reported, with its state and values.
            if (!玩家.activeSelf)
                输出.Append(" (隐藏)");
            生命 生命 = 玩家.GetComponent<生命>();
            if (生命)
                输出.Append(" 生命 ").Append(数(生命.生命值)).Append("/").Append(数(生命.最大生命值));
            角色技能 技能 = 玩家.GetComponent<角色技能>();
            if (技能)
                输出.Append(" 能量 ").Append(数(技能.能量值));
            饥饿 饥饿 = 玩家.GetComponent<饥饿>();
            if (饥饿)
                输出.Append(" 饥饿 ").Append(数(饥饿.饥饿度));
            输出.Append(状态(玩家)).AppendLine();
            // The living creatures within 5 of the player, with their health and status values.
            foreach (GameObject 物体 in Host.SceneObjects())
                if (物体 != 玩家 && 物体.activeInHierarchy && 物体.GetComponent<生命>() && 物体.GetComponent<状态图>() && !物体.GetComponent<生命>().已死亡
                    && Vector2.Distance(物体.transform.position, 玩家.transform.position) <= 5)
                    输出.Append("附近 ").Append(物体.name.Replace("(Clone)", ""))
                        .Append(" (").Append(数(物体.transform.position.x)).Append(", ").Append(数(物体.transform.position.y)).Append(")")
                        .Append(" 生命 ").Append(数(物体.GetComponent<生命>().生命值)).Append(状态(物体)).AppendLine();
            // The shots, ground fires and food within 5 of the player, and the lightning bolts.
            foreach (GameObject 物体 in Host.SceneObjects())
                if (物体.activeInHierarchy && (物体.GetComponent<投掷物>() || 物体.GetComponent<闪电>() || 物体.GetComponent<地火>() || 物体.GetComponent<食物>())
                    && (物体.GetComponent<闪电>() || Vector2.Distance(物体.transform.position, 玩家.transform.position) <= 5))
                {
                    // A bolt is shown at the end of its line, where it struck.
                    Vector3 点 = 物体.GetComponent<闪电>() ? 物体.GetComponent<LineRenderer>().GetPosition(1) : 物体.transform.position;
                    输出.Append("物 ").Append(物体.name.Replace("(Clone)", ""))
                        .Append(" (").Append(数(点.x)).Append(", ").Append(数(点.y)).Append(")").AppendLine();
                }
        }
        // Left out when there are neither blocks nor monsters, as on the menus.
        if (方块数 > 0 || 怪物数.Count > 0)
        {
            输出.Append("方块 ").Append(方块数).Append(" | 怪物");
            foreach (var 对 in 怪物数)
                输出.Append(" ").Append(对.Key).Append("×").Append(对.Value);
            输出.AppendLine();
        }
        // TrimEnd drops the last newline, so the WriteLine in 程序 adds no blank line.
        return 输出.ToString().TrimEnd();
    }
}
