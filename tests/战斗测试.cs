// Issue 6: attacks, melee, projectiles, lightning, health and death, through the start's prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters a fresh game from the main menu, clears the level's monsters and places its
/// own, so every health figure below depends only on what the test sets up.
/// </summary>
public class 战斗测试
{
    /// <summary>
    /// Instantiated prefabs carry the "(Clone)" suffix, so the count matches by prefab name;
    /// objects hidden with SetActive(false) are not counted.
    /// </summary>
    internal static int 数(string 名) => Host.SceneObjects().Count(g => g.name == 名 + "(Clone)" && g.activeInHierarchy);
    /// <summary>
    /// Returns null when no active clone has that name, which the Null and False checks below rely
    /// on.
    /// </summary>
    internal static GameObject 找(string 名) => Host.SceneObjects().FirstOrDefault(g => g.name == 名 + "(Clone)" && g.activeInHierarchy);
    internal static 生命 命(GameObject g) => g.GetComponent<生命>();
    internal static string 态(GameObject g) => g.GetComponent<状态图>().当前状态.名称;
    /// <summary>A monster on the first strip, its AI held unless 动 is set.</summary>
    internal static GameObject 怪(string 名, float x, bool 动 = false, float y = 0.25f)
    {
        // The default y of 0.25 puts the monster on the first strip, where the player stands.
        GameObject g = 游戏.放置("怪物/" + 名, x, y);
        // The "测" entry sets the AI's 不可运行 value to true and holds the monster still; a second
        // call with the same key replaces the entry rather than adding one.
        if (!动) g.GetComponent<AI>().AI不可运行.设置值("测", true);
        return g;
    }
    /// <summary>
    /// Battle lines keep their text under "文本", while damage and heal numbers keep theirs under
    /// "数值"; the prefix test works because clones are named "台词(Clone)".
    /// </summary>
    static string 字(GameObject g) => g.transform.Find(g.name.StartsWith("台词") ? "文本" : "数值").GetComponent<TMP_Text>().text;

    [Fact]
    public void 攻击进入忙碌状态_片段事件出招收招_开始战斗台词隔30秒()
    {
        // Index 0 is 小剑士, the first selectable character.
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 史 = 怪("黏液爬行者", 1.2f);
        战斗 战 = 玩.GetComponent<战斗>();
        int 次 = 0;
        战.当攻击时.AddListener(_ => 次++);
        // Full energy makes sure that a refused skill below is refused because the player is busy,
        // not because energy is short.
        玩.GetComponent<角色技能>().设置能量值(100);
        测试.执行("wait 1", "press J");
        Assert.Equal("攻击-基础攻击", 态(玩));
        GameObject 台 = 找("台词");
        Assert.Equal("看剑！", 字(台));
        // While the attack plays, W (jump) and L (skill) are both refused: the vertical velocity
        // stays 0 and the energy stays 100.
        测试.执行("press W", "press L");
        Assert.Equal(0, 玩.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(100, 玩.GetComponent<角色技能>().能量值);
        // The hit comes from a clip event later in the attack, so the slime is still untouched
        // here.
        Assert.Equal(100, 命(史).生命值);
        测试.执行("wait 9");
        // Nine frames later the clip event has landed one hit of 40 (100 → 60) and fired 当攻击时
        // exactly once.
        Assert.Equal((60f, 1), (命(史).生命值, 次));
        测试.执行("wait 10");
        Assert.Equal("idle", 态(玩));
        // When the clip ends, the current attack method is cleared as well as the state.
        Assert.Null(战.当前攻击方式);
        测试.执行("press L");
        // L has already put the player in the skill, so this attack call is refused and the state
        // stays on the skill.
        战.攻击();
        Assert.Equal("技能-极速冲击", 态(玩));
        测试.执行("wait 12");
        // An unknown attack name is ignored without an exception and leaves the player idle.
        战.攻击("无此招");
        Assert.Equal("idle", 态(玩));
        战.攻击("基础攻击");
        Assert.Equal("攻击-基础攻击", 态(玩));
        // The battle line is rate-limited, so the second attack shows no new line and the same
        // object is found.
        Assert.Same(台, 找("台词"));
        // There is a single attack method, so index 1 is out of range.
        Assert.Throws<ArgumentOutOfRangeException>(() => 战.攻击(1));
        // At one 0.02 s step per frame, 1510 frames are 30.2 s, just past the gap, so attacking by
        // index 0 shows the line again.
        Host.Frame(1510);
        战.攻击(0);
        Assert.Equal("看剑！", 字(找("台词")));
    }

    [Fact]
    public void 近战伤害击退事件按序_击杀事件_无攻击者不击退()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        // Both slimes stand within reach of one swing: 甲 at 0.9 and 乙 at 1.4.
        GameObject 甲 = 怪("黏液爬行者", 0.9f), 乙 = 怪("黏液爬行者", 1.4f);
        战斗 战 = 玩.GetComponent<战斗>();
        攻击方式 式 = 玩.GetComponent<攻击方式>();
        // The modifier doubles the base 40, so each target's original damage is 80.
        战.伤害修改器.设置值("测", 2);
        // Damage functions run in the order they were added: 80 − 30 = 50, then 50 / 2 = 25, so 乙
        // ends at 75. In the other order the result would be 80 / 2 − 30 = 10.
        命(乙).伤害值计算函数组.Add((s, a, d) => d - 30);
        命(乙).伤害值计算函数组.Add((s, a, d) => d / 2);
        var 退 = 乙.GetComponent<受击击退>().击退力计算函数组;
        // Knockback functions also chain in order: 150 × 2 = 300, then + 10 = 310, which is the 击退
        // value checked below.
        退.Add((s, a, f) => f * 2);
        退.Add((s, a, f) => f + 10);
        Dictionary<string, object> 果 = null;
        乙.GetComponent<受击>().当受击时.AddListener((s, d) => 果 = d);
        var 记 = new List<string>();
        式.当攻击命中时.AddListener((s, l) => 记.Add("式中" + l.Count));
        战.当攻击命中时.AddListener((s, l) => 记.Add("战中"));
        式.当击杀目标时.AddListener((s, h) => 记.Add("式杀" + (h.对象 == 甲)));
        战.当击杀目标时.AddListener((s, h) => 记.Add("战杀"));
        int 声 = AudioSource.plays;
        测试.执行("wait 1");
        // At 80 health, 甲 dies from exactly the 80 original damage, since it has no damage
        // functions.
        命(甲).设置生命值(80);
        测试.执行("press J", "wait 10");
        Assert.True(命(甲).已死亡);
        Assert.Equal(75, 命(乙).生命值);
        Assert.Equal(new[] { "攻击者", "实际伤害", "原伤害", "击退", "原击退" }, 果.Keys);
        Assert.Equal(new object[] { 玩, 25f, 80f, 310f, 150f }, 果.Values);
        Assert.True(乙.GetComponent<Rigidbody2D>().velocity.x > 6);
        // Per-target kill events fire before the single hit event, whose list holds both targets;
        // in each pair the 攻击方式 event comes before the 战斗 one.
        Assert.Equal(new[] { "式杀True", "战杀", "式中2", "战中" }, 记);
        Assert.Equal(2, 数("击中特效"));
        // Each target gets one hit effect and one sound.
        Assert.Equal(声 + 2, AudioSource.plays);
        // The first damage number found is 甲's, showing the unchanged 80.
        Assert.Equal("-80", 字(找("伤害数值")));
        测试.执行("wait 15");
        Assert.Equal(0, 数("击中特效"));
        // With a null attacker, the hit data carries no knockback keys and neither event source
        // fires, so the log stays as it was.
        全局.触发攻击效果(null, new List<命中数据> { new 命中数据 { 对象 = 乙 } }, 2, 100);
        Assert.Equal(new[] { "攻击者", "实际伤害", "原伤害" }, 果.Keys);
        Assert.Equal(new[] { "式杀True", "战杀", "式中2", "战中" }, 记);
    }

    [Fact]
    public void 近战打碎够硬度的方块连同上方草_不够则抖动归零_镜头抖动减速()
    {
        // Index 2 is 狂斧武神.
        GameObject 玩 = 游戏.进入(2);
        游戏.清除怪物();
        // The frame of waiting lets the destroy finish before the dirt takes the same cell, so the
        // lookup does not find the old block.
        UnityEngine.Object.Destroy(全局.获取方块(new Vector2(1, 0.5f)));
        测试.执行("wait 1");
        GameObject 土 = 游戏.放置("方块/土块", 1, 0.5f), 草 = 游戏.放置("方块/草", 1, 1);
        测试.执行("wait 1", "press J", "wait 18");
        // Destroyed Unity objects compare as false, so this checks that both the dirt and the
        // grass above it are gone.
        Assert.False(土 || 草);
        // The two broken blocks give four shards in total.
        Assert.Equal(4, 数("方块破碎"));
        // The hit slows time; after 60 frames the scale is back to 1 and the shards are gone.
        Assert.True(Time.timeScale < 0.9f);
        var 碎 = Host.SceneObjects().Where(g => g.name == "方块破碎(Clone)").ToList();
        Assert.All(碎, g => Assert.NotEqual(Vector2.zero, g.GetComponent<Rigidbody2D>().velocity));
        测试.执行("wait 60");
        Assert.Equal(0, 数("方块破碎"));
        Assert.Equal(1, Time.timeScale);
        // Rock is too hard for this swing, so the block survives and only its model shakes.
        GameObject 岩 = 游戏.放置("方块/岩石块", 1, 0.5f);
        Transform 模 = 岩.transform.Find("模型");
        float 最大 = 0;
        测试.执行("wait 1", "press J");
        // Keeps the largest model offset over 40 frames, because the shake starts at zero and
        // returns to zero.
        for (int i = 0; i < 40; i++, Host.Frame(1))
            最大 = Mathf.Max(最大, 模.localPosition.magnitude);
        Assert.True(岩 && 最大 > 0.005f);
        Assert.Equal(Vector3.zero, 模.localPosition);
        // The player stands at x 0, so the cell below the feet holds grass.
        GameObject 脚下草 = 全局.获取方块(new Vector2(0, 0.5f));
        Assert.StartsWith("草", 脚下草.name);
        // Damage 100 with knockback 0 breaks the grass; the 2-frame wait lets the destroy take
        // effect.
        全局.触发攻击效果(玩, new List<命中数据> { new 命中数据 { 对象 = 脚下草 } }, 100, 0);
        测试.执行("wait 2");
        Assert.False(脚下草);
        // Breaking blocks must not leave later code touching destroyed objects.
        Assert.DoesNotContain(Host.Errors, e => e is MissingReferenceException);
    }

    [Fact]
    public void 直射弹沿方向飞行_穿透个数后消失_零穿透只按射程消失_目标规则()
    {
        // Index 3 is 月亮女孩, whose attack is the straight-flying blade.
        GameObject 玩 = 游戏.进入(3);
        游戏.清除怪物();
        GameObject[] 史 = new[] { 1.5f, 2.5f, 3.5f }.Select(x => 怪("黏液爬行者", x)).ToArray();
        float[] 血() => 史.Select(g => 命(g).生命值).ToArray();
        测试.执行("wait 1", "press J", "wait 16");
        GameObject 弹 = 找("月亮女孩月刃");
        Assert.True(弹.transform.position.x > 0.5f);
        Assert.Equal(0.65f, 弹.transform.position.y, 2);
        测试.执行("wait 30");
        // Each hit does 30: a pierce count of 2 lets the blade hit the first two slimes and then
        // vanish, leaving the third at 100.
        Assert.Equal(new[] { 70f, 70f, 100f }, 血());
        Assert.False(弹);
        玩.GetComponent<直射攻击>().穿透个数 = 0;
        测试.执行("wait 10", "press J", "wait 40");
        // With a pierce count of 0 only range ends the blade, so all three slimes take 30 more (70
        // → 40, 70 → 40, 100 → 70).
        Assert.Equal(new[] { 40f, 40f, 70f }, 血());
        // Still flying after 40 frames; it is gone 20 frames later, once its range is used up.
        Assert.True(找("月亮女孩月刃"));
        测试.执行("wait 20");
        Assert.Equal(0, 数("月亮女孩月刃"));

        投掷物 投 = 游戏.放置("投掷物/月亮女孩月刃", 0.6f, 0.65f).GetComponent<投掷物>();
        投.发射者 = 玩;
        命中数据 中(GameObject g) => new 命中数据 { 对象 = g, 碰撞体 = g.GetComponent<Collider2D>() };
        // The default target rule accepts a monster but rejects the shooter itself, a block, and
        // anything on the 食物 layer.
        Assert.True(投.默认目标判断函数(中(史[0])));
        Assert.False(投.默认目标判断函数(中(玩)));
        Assert.False(投.默认目标判断函数(中(全局.获取方块(new Vector2(2, 0.5f)))));
        史[0].layer = LayerMask.NameToLayer("食物");
        Assert.False(投.默认目标判断函数(中(史[0])));
        投.GetComponent<直线投掷物>().射程 = 10;
        投.伤害 = 5;
        // A custom rule replaces the default one, so only the third slime (70 → 65 at damage 5) is
        // hit, even though the blade's range of 10 passes all three.
        投.是许可目标 = t => t.对象 == 史[2];
        测试.执行("wait 60");
        Assert.Equal(new[] { 40f, 40f, 65f }, 血());
        Assert.False(投);
        Assert.DoesNotContain(Host.Errors, e => e is MissingReferenceException);
    }

    [Fact]
    public void 投掷物抛向范围内第一个敌人并落在其身上_无敌人不投()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        // With its AI running, the monster at x 4 throws a seed at the player.
        GameObject 树 = 怪("树精怪", 4, true);
        测试.执行("wait 45");
        // After 45 frames the seed is already falling onto its target.
        Assert.True(找("树精怪种子").GetComponent<Rigidbody2D>().velocity.y < 0);
        Assert.Equal(800, 命(玩).生命值);
        测试.执行("wait 12");
        // The landing seed does 25 damage: 800 → 775.
        Assert.Equal(775, 命(玩).生命值);
        Assert.Equal(0, 数("树精怪种子"));
        GameObject 背 = 怪("树精怪", 1);
        测试.执行("wait 1");
        int 前 = 数("树精怪种子");
        // The count is unchanged, so this direct call threw nothing.
        背.GetComponent<投掷攻击>().攻击效果();
        Assert.Equal(前, 数("树精怪种子"));
    }

    [Fact]
    public void 闪电击中线上第一个目标后消失_击中水面则水中全员受击再四次八分之一()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 云 = 怪("云朵怪", 2, false, 2);
        // Knockback 0 keeps the player at x 0, so later strikes hit the same spot.
        云.GetComponent<攻击方式>().击退 = 0;
        云.GetComponent<战斗>().伤害修改器.设置值("测", 2);
        int 杀 = 0;
        云.GetComponent<战斗>().当击杀目标时.AddListener((s, h) => 杀++);
        测试.执行("wait 1");
        云.GetComponent<战斗>().攻击();
        测试.执行("wait 38");
        LineRenderer 线 = 找("闪电").GetComponent<LineRenderer>();
        // The modifier makes each strike 60: 800 → 740.
        Assert.Equal(740, 命(玩).生命值);
        // The line ends at x 0.4, where the first target on the line was hit.
        Assert.Equal(0.4f, 线.GetPosition(1).x, 2);
        Assert.True(线.widthMultiplier < 0.1f);
        测试.执行("wait 16");
        Assert.Equal(0, 数("闪电"));

        // The three ground cells around x 0 are replaced with water; the frame between destroy and
        // place frees the cells.
        foreach (float x in new[] { -0.5f, 0, 0.5f })
            UnityEngine.Object.Destroy(全局.获取方块(new Vector2(x, 0.5f)));
        测试.执行("wait 1");
        foreach (float x in new[] { -0.5f, 0, 0.5f })
            游戏.放置("方块/水块", x, 0.5f);
        // The first slime stands in the water at −0.1; the second stands on dry ground at 1.5.
        GameObject 水中 = 怪("黏液爬行者", -0.1f), 岸上 = 怪("黏液爬行者", 1.5f);
        测试.执行("wait 2");
        命(水中).设置生命值(30);
        云.GetComponent<战斗>().攻击();
        测试.执行("wait 38");
        Assert.Equal(1, 杀);
        // The strike hits the water, so everyone in it is struck: the player (740 → 680) and the
        // slime, whose 30 health drops to 0. The slime on the shore stays at 100.
        Assert.Equal(new[] { 680f, 0f, 100f }, new[] { 玩, 水中, 岸上 }.Select(g => 命(g).生命值));
        Assert.Equal(0.7f, 找("闪电").GetComponent<LineRenderer>().GetPosition(1).y, 2);
        测试.执行("wait 10");
        Assert.True(数("水电粒子") > 0);
        // Four follow-up hits at one eighth of 60 (7.5 each) take 30 more: 680 → 650.
        测试.执行("wait 120");
        Assert.Equal(new[] { 650f, 0f, 100f }, new[] { 玩, 水中, 岸上 }.Select(g => 命(g).生命值));
        Assert.Equal(0, 数("水电粒子"));
        // The dead slime does not count as a kill again.
        Assert.Equal(1, 杀);
        // Standing on dry ground with 30 health, the player dies from a direct 60-damage strike,
        // and that also fires the kill event.
        玩.transform.position = new Vector3(2, 0.25f, 0);
        命(玩).设置生命值(30);
        测试.执行("wait 1");
        云.GetComponent<战斗>().攻击();
        测试.执行("wait 38");
        Assert.Equal(2, 杀);
    }

    [Fact]
    public void 生命夹在0到最大_闪烁_伤害治疗数字_低血台词一次()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        生命 命 = 战斗测试.命(玩);
        int 变 = 0;
        命.当生命值变化时.AddListener(_ => 变++);
        Material 材 = 玩.transform.Find("模型").GetComponent<Renderer>().material;
        // Health is clamped to the maximum of 800, and nothing changes, so no change event fires.
        命.设置生命值(900);
        Assert.Equal((800f, 0), (命.生命值, 变));
        命.造成伤害(100, null);
        Assert.Equal((700f, 1), (命.生命值, 变));
        // The bar fill is health over maximum: 700 / 800 = 0.875.
        Assert.Equal(0.875f, 全局.实例.玩家生命条.transform.Find("填充").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal(1, 材.GetFloat("_Hurt"));
        GameObject 伤 = 找("伤害数值");
        Assert.Equal("-100", 字(伤));
        测试.执行("wait 30");
        Assert.Equal(0, 材.GetFloat("_Hurt"));
        Assert.True(伤.transform.position.y > 1.9f);
        TMP_Text 伤字 = 伤.transform.Find("数值").GetComponent<TMP_Text>();
        Assert.True(伤字.color.a < 1);
        float 末 = 1;
        // Tracks the number's alpha until the object is destroyed, so the last value is its alpha
        // on its final frame.
        for (; 伤; Host.Frame(1))
            末 = 伤字.color.a;
        Assert.Equal(0, 末);
        命.恢复生命(50);
        Assert.Equal((750f, 1f), (命.生命值, 材.GetFloat("_Revert")));
        Assert.Equal("+50", 字(找("治疗数值")));
        // The battle line appears only at 200 health or less, a quarter of 800.
        命.设置生命值(201);
        Assert.Null(找("台词"));
        命.设置生命值(200);
        GameObject 台 = 找("台词");
        Assert.Equal("还没到认输的时候！", 字(台));
        命.设置生命值(100);
        // It shows only once, so a further drop finds the same line.
        Assert.Same(台, 找("台词"));
        // Negative damage raises health: 100 − (−10) = 110.
        命.造成伤害(-10, null);
        Assert.Equal(110, 命.生命值);
        命.设置生命值(-5);
        Assert.Equal(0, 命.生命值);
    }

    [Fact]
    public void 死亡事件_忙碌运动学碰撞体关_播死亡动画后隐藏_玩家死亡显示失败界面()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 史 = 怪("黏液爬行者", 2);
        int 死 = 0;
        命(史).当死亡时.AddListener(_ => 死++);
        测试.执行("wait 1");
        // 100 damage kills the 100-health slime.
        命(史).造成伤害(100, 玩);
        Assert.Equal((1, "死亡", true), (死, 态(史), 史.GetComponent<Rigidbody2D>().isKinematic));
        Assert.True(史.GetComponent<状态图>().包含状态标签(状态标签.忙碌));
        Assert.False(史.GetComponent<Collider2D>().enabled);
        Assert.True(史.GetComponent<Animation>().IsPlaying("死亡"));
        测试.执行("wait 24");
        // The object is hidden between the 24th and the 26th frame after death.
        Assert.True(史.activeSelf);
        测试.执行("wait 2");
        Assert.False(史.activeSelf);
        命(史).造成伤害(10, 玩);
        // Damage after death fires no second death event and leaves health at 0.
        Assert.Equal((1, true, 0f), (死, 命(史).已死亡, 命(史).生命值));
        Assert.False(全局.实例.失败界面.activeSelf);
        命(玩).造成伤害(1000, 史);
        测试.执行("wait 26");
        Assert.False(玩.activeSelf);
        Assert.True(全局.实例.失败界面.activeSelf);
        // 24 + 2 + 26 + 947 = 999 frames after its death the hidden slime still exists; the next
        // frame removes it.
        测试.执行("wait 947");
        Assert.True(史);
        测试.执行("wait 1");
        Assert.False(史);
    }
}
