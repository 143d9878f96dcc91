/*
 * Exercises the main menu and save data through scripted UI commands. Each save is a folder under
 * 测试.存档根目录 that holds 地图.txt and 人物.txt. Tests read those files directly to check what the menu
 * and 存档数据 wrote, and they also write to them to check that outside changes are picked up. A new
 * save's map file holds one line with an empty map name at level 1.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 菜单存档测试
{
    /// <summary>
    /// Reads a file by path alone, so the save folder must already exist.
    /// </summary>
    static string 文件(string 存档, string 名称) => File.ReadAllText(测试.存档根目录 + "/" + 存档 + "/" + 名称);

    /// <summary>
    /// Where(b =&gt; b) uses Unity's bool conversion to drop objects that have no 存档按钮.
    /// </summary>
    static 存档按钮[] 存档按钮组() => Host.SceneObjects().Select(g => g.GetComponent<存档按钮>()).Where(b => b).ToArray();

    [Fact]
    public void 创建存档用输入框的名称且不重复创建()
    {
        测试.开始();
        测试.执行("type 创建存档名称输入框 甲", "click 创建存档");
        Assert.Equal("：关卡，1", 文件("甲", "地图.txt"));
        Assert.Equal("", 文件("甲", "人物.txt"));
        File.WriteAllText(测试.存档根目录 + "/甲/地图.txt", "雪原：关卡，4");
        // Creating 甲 again leaves its edited file alone, and an empty name creates 新的游戏, so two
        // folders exist.
        测试.执行("click 创建存档", "type 创建存档名称输入框", "click 创建存档");
        Assert.Equal("雪原：关卡，4", 文件("甲", "地图.txt"));
        Assert.Equal("：关卡，1", 文件("新的游戏", "地图.txt"));
        Assert.Equal(2, Directory.GetDirectories(测试.存档根目录).Length);
    }

    [Fact]
    public void 存档列表每个文件夹一个按钮并在数量变化时重建()
    {
        测试.开始();
        Host.Frame(2);
        Assert.Empty(Host.Logs);
        Assert.Empty(存档按钮组());

        测试.执行("type 创建存档名称输入框 甲", "click 创建存档", "wait 1");
        // A folder created outside the game shows up as a button within two frames.
        Directory.CreateDirectory(测试.存档根目录 + "/乙");
        测试.执行("wait 2");
        var 按钮组 = 存档按钮组();
        Assert.Equal(new[] { "乙", "甲" }, 按钮组.Select(b => b.存档名称).OrderBy(n => n).ToArray());
        foreach (存档按钮 按钮 in 按钮组)
            Assert.Equal(按钮.存档名称, 按钮.transform.Find("名称").GetComponent<TMP_Text>().text);
        int 错误数 = Host.Errors.Count;
        测试.执行("wait 2");
        Assert.Equal(错误数, Host.Errors.Count);
        // The folder count is unchanged, so the list is not rebuilt and the same button object
        // remains.
        Assert.Same(按钮组[0], 存档按钮组()[0]);
    }

    [Fact]
    public void 点击存档打开选择地图()
    {
        测试.开始();
        测试.执行("type 创建存档名称输入框 甲", "click 创建存档", "wait 1", "click 甲", "wait 1");
        Assert.Equal("甲", 存档数据.当前存档名称);
        Assert.Equal("选择地图", Host.SceneName);
        Assert.Null(命令.查找("创建存档"));
    }

    [Fact]
    public void 地图界面每行一张地图卡()
    {
        测试.开始();
        测试.执行("type 创建存档名称输入框 甲", "click 创建存档", "wait 1");
        存档数据.设置地图关卡("甲", "雪原", 3);
        测试.执行("click 甲", "wait 2");
        // One card per line of 地图.txt, in file order; the empty-name line shows as 初始之地.
        var 卡组 = Host.SceneObjects().Where(g => g.name == "地图(Clone)").ToArray();
        Assert.Equal(2, 卡组.Length);
        string 卡(int i, string 子) => 卡组[i].transform.Find(子).GetComponent<TMP_Text>().text;
        Assert.Equal(("初始之地", "Level 1"), (卡(0, "名称"), 卡(0, "关卡")));
        Assert.Equal(("雪原", "Level 3"), (卡(1, "名称"), 卡(1, "关卡")));
        Assert.Same(Resources.Load<地图>("地图/雪原").贴图, 卡组[1].GetComponent<Image>().sprite);
        Assert.Same(卡组[0].transform.parent, 命令.查找("选择区域").transform);
    }

    [Fact]
    public void 开始游戏进入游玩场景且退出游戏结束开始()
    {
        测试.开始();
        测试.执行("click 开始游戏", "wait 1");
        Assert.Equal("游玩场景", Host.SceneName);

        string 输出 = 基础测试.运行开始("click 退出游戏\nwait 5\n");
        // Output must end with the echoed command and then 结束, once carriage returns are removed.
        Assert.EndsWith("> click 退出游戏\n结束", 输出.Replace("\r", "").TrimEnd());
    }

    [Fact]
    public void 存档数据的地图与人物记录()
    {
        测试.开始();
        测试.执行("type 创建存档名称输入框 甲", "click 创建存档");
        存档数据.设置地图关卡("甲", "雪原", 3);
        // Setting a map again replaces its level. The empty name reads 1 and a map that is not in
        // the file reads -1.
        存档数据.设置地图关卡("甲", "雪原", 5);
        Assert.Equal(5, 存档数据.获取地图关卡("甲", "雪原"));
        Assert.Equal(1, 存档数据.获取地图关卡("甲", ""));
        Assert.Equal(-1, 存档数据.获取地图关卡("甲", "沙漠"));
        Assert.Equal("：关卡，1\n雪原：关卡，5", 文件("甲", "地图.txt"));

        GameObject 预制 = Resources.Load<GameObject>("角色/小剑士");
        存档数据.添加人物("甲", "小剑士");
        // Adding a character twice keeps one line. A new line starts at level 1 with the prefab's
        // damage and max health.
        存档数据.添加人物("甲", "小剑士");
        存档数据.添加人物("甲", "弓箭手");
        string[] 行 = 文件("甲", "人物.txt").Split("\n");
        Assert.Equal(2, 行.Length);
        Assert.Equal($"小剑士：等级，1；伤害，{预制.GetComponent<攻击方式>().伤害}；生命，{预制.GetComponent<生命>().最大生命值}；", 行[0]);
        Assert.StartsWith("弓箭手：等级，1；", 行[1]);

        存档数据.设置人物等级("甲", "小剑士", 4);
        存档数据.设置人物伤害("甲", "小剑士", 12.5f);
        存档数据.设置人物生命("甲", "弓箭手", 300);
        // Attributes for a character not in the save are not written and read back as an empty
        // string.
        存档数据.设置人物属性("甲", "月亮女孩", "等级", "9");
        Assert.Equal(4, 存档数据.获取人物等级("甲", "小剑士"));
        Assert.Equal(12.5f, 存档数据.获取人物伤害("甲", "小剑士"));
        Assert.Equal(300f, 存档数据.获取人物生命("甲", "弓箭手"));
        Assert.Equal(1, 存档数据.获取人物等级("甲", "弓箭手"));
        Assert.Equal("", 存档数据.获取人物属性("甲", "月亮女孩", "等级"));
        Assert.DoesNotContain("月亮女孩", 文件("甲", "人物.txt"));

        // The upgrade percentage rises in steps: 0.25 at levels 1 and 3, 0.5 at 4 and 6, and 0.75
        // at 7.
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f, 0.75f }, new[] { 1, 3, 4, 6, 7 }.Select(通用.获取升级增加百分比));
    }
}
