using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class 基础测试
{
    /// <summary>
    /// The start's Main with the given standard input; returns what it printed.
    /// </summary>
    public static string 运行开始(string 输入)
    {
        测试.开始();
        // The console streams are swapped for the run and restored in finally, so a Main that
        // throws does not leave later tests using the redirected ones.
        TextReader 原输入 = System.Console.In;
        TextWriter 原输出 = System.Console.Out;
        var 输出 = new StringWriter();
        System.Console.SetIn(new StringReader(输入));
        System.Console.SetOut(输出);
        try { 程序.Main(new string[0]); }
        finally { System.Console.SetIn(原输入); System.Console.SetOut(原输出); }
        return 输出.ToString();
    }

    [Fact]
    public void 开始显示主菜单并在quit时结束_每条命令后显示日志()
    {
        string 输出 = 运行开始("wait 5\nclick 开始游戏\nwait 1\nclick 开始游戏\nwait 5\nclick 打开菜单\nclick 重新开始\nwait 50\nquit\nwait 5\n");
        Assert.Contains("== 场景 主菜单 | 时间 0.12 s", 输出);
        // Nothing appears under a 日志 heading before the restart command; the restart brings the
        // destroyed-角色技能 exception, shown as 2× below.
        Assert.DoesNotContain("日志", 输出.Substring(0, 输出.IndexOf("> click 重新开始")));
        // Carriage returns are stripped so the checks hold for either line ending.
        Assert.Contains("> wait 50\n== 场景 游玩场景", 输出.Replace("\r", ""));
        Assert.Contains("\n日志 2× MissingReferenceException: The object of type '角色技能' has been destroyed", 输出.Replace("\r", ""));
        Assert.Contains("[开始游戏]", 输出);
        Assert.Contains("[创建存档]", 输出);
        Assert.EndsWith("> quit\n结束", 输出.Replace("\r", "").TrimEnd());
    }

    [Fact]
    public void 修改器在怪物身上按规则取值()
    {
        测试.开始();
        GameObject 怪物 = 游戏.放置("怪物/黏液爬行者", 0, 20);
        Host.Frame(2);
        移动跳跃 移动 = 怪物.GetComponent<移动跳跃>();
        AI ai = 怪物.GetComponent<AI>();
        乘法修改器 速度 = 移动.移动速度修改器;

        Assert.Equal(1f, 速度.获取值());
        速度.设置值("甲", 4);
        速度.设置值("乙", 0.5f);
        速度.设置值("甲", 3);
        // Setting 甲 again replaces 4 with 3, so the product is 3 × 0.5 = 1.5.
        Assert.Equal(1.5f, 移动.获取移动速度());
        float x = 怪物.transform.position.x;
        Host.Frame(10);
        // Ten frames at 1.5 times speed: x + 10 × 0.02 × 1.5 = x + 0.3, to three decimals.
        Assert.Equal(x + 10 * 0.02f * 1.5f, 怪物.transform.position.x, 3);
        速度.移除值("乙");
        // Removing a key never set does nothing; with 乙 gone only 甲 = 3 remains.
        速度.移除值("无");
        Assert.Equal(3f, 速度.获取值());

        逻辑或修改器 停止 = ai.AI不可运行;
        Assert.True(ai.AI运行());
        // A false value alone does not block the AI; one true value does.
        停止.设置值("甲", false);
        Assert.True(ai.AI运行());
        停止.设置值("乙", true);
        Assert.False(ai.AI运行());
        移动.停止移动();
        x = 怪物.transform.position.x;
        Host.Frame(10);
        Assert.Equal(x, 怪物.transform.position.x);
        停止.设置值("乙", false);
        Assert.True(ai.AI运行());
        停止.设置值("乙", true);
        // Removing the last true value lets the AI move the monster again.
        停止.移除值("乙");
        Host.Frame(10);
        Assert.True(怪物.transform.position.x > x);
    }

    [Fact]
    public void 状态图切换状态事件与标签()
    {
        测试.开始();
        var 记录 = new List<string>();
        GameObject 物体 = new GameObject("状态物体");
        Animation 动画 = 物体.AddComponent<Animation>();
        动画.AddClip(Host.Clip("站立", 1, true), "站立");
        状态图 图 = 物体.AddComponent<状态图>();
        图.idle动画 = "站立";
        int 步数 = 0;
        图.添加状态(new 状态("甲", new[] { 状态标签.攻击, 状态标签.忙碌 }, _ => 记录.Add("入甲"), _ => 记录.Add("出甲"), _ => 步数++));
        图.添加状态(new 状态("乙", new 状态标签[0], _ => 记录.Add("入乙"), _ => 记录.Add("出乙")));
        图.添加事件("去乙", 自身 => 自身.GetComponent<状态图>().切换状态("乙"));
        Assert.Null(图.当前状态);

        Host.Frame(1);
        Assert.Equal("idle", 图.当前状态.名称);
        Assert.True(动画.IsPlaying("站立"));
        Assert.False(图.包含状态标签(状态标签.攻击));

        图.切换状态("甲");
        // Switching to the current state again runs no exit or enter action, as 记录 shows.
        图.切换状态("甲");
        Host.Frame(3);
        Assert.Equal(3, 步数);
        Assert.True(图.包含状态标签(状态标签.攻击));
        Assert.True(图.包含状态标签(状态标签.忙碌));
        Assert.False(图.包含状态标签(状态标签.死亡));

        图.触发事件("没有的事件");
        图.切换状态("没有的状态");
        // Unknown events and states are ignored.
        Assert.Equal("甲", 图.当前状态.名称);
        图.触发事件("去乙");
        Assert.Equal(new[] { "入甲", "出甲", "入乙" }, 记录);
        Host.Frame(2);
        // 乙 has no update action, so 步数 stays at 3.
        Assert.Equal(3, 步数);
        图.切换状态("idle");
        Assert.Equal("出乙", 记录[3]);
        Assert.Equal("idle", 图.当前状态.名称);
    }
}
