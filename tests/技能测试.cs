// Issue 8: energy and the seven characters' skills, each run from the start with L.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Skill tests: each starts a fresh game with one character and a monster that stands still, and
/// tests the energy use and effects of the L skill.
/// </summary>
public class 技能测试
{
    /// <summary>
    /// Shared by the helpers below and replaced each time 准备 runs.
    /// </summary>
    static GameObject 玩家, 怪;

    /// <summary>
    /// The character at 下标 from the start, the level's monsters gone, a 1000-health monster at
    /// dx ahead, and the energy full unless 充能 is false.
    /// </summary>
    static 角色技能 准备(int 下标, string 怪物 = "怪物/树精怪", float dx = 2, bool 充能 = true)
    {
        玩家 = 游戏.进入(下标);
        游戏.清除怪物();
        怪 = 放(怪物, dx);
        // Placed prefabs start on the next frame, so this frame lets the monster start before the
        // test acts.
        Host.Frame(1);
        角色技能 技能 = 玩家.GetComponent<角色技能>();
        if (充能)
            技能.回复能量(100);
        return 技能;
    }

    /// <summary>
    /// A monster that stands still (its AI off), with 1000 health unless given.
    /// </summary>
    internal static GameObject 放(string 路径, float x, float y = 0.25f, float 生命值 = 1000)
    {
        GameObject 物体 = 游戏.放置(路径, x, y);
        // Turning the AI off keeps the monster in place, so distances in the tests stay fixed.
        物体.GetComponent<AI>().enabled = false;
        物体.GetComponent<生命>().最大生命值 = 生命值;
        return 物体;
    }

    static float 血(GameObject 物体) => 物体.GetComponent<生命>().生命值;
    static string 状态() => 玩家.GetComponent<状态图>().当前状态.名称;
    static GameObject 子(string 路径) => 玩家.transform.Find(路径).gameObject;

    [Fact]
    public void 能量每半秒按速率回复限于0到100且只在变化时通知()
    {
        角色技能 技能 = 准备(0, 充能: false);
        int 通知 = 0;
        技能.当能量值变化时.AddListener(_ => 通知++);
        float 起 = 技能.能量值;
        // 50 frames hold two half-second ticks that add 5 in total, with one notification each.
        Host.Frame(50);
        Assert.Equal(起 + 5, 技能.能量值, 3);
        Assert.Equal(2, 通知);
        Assert.Equal(技能.能量值 / 100, 全局.实例.玩家能量条.获取值(), 3);
        技能.回复能量(500);
        Assert.Equal(100, 技能.能量值);
        Host.Frame(50);
        // Only the refill to 100 notified; the ticks at full energy change nothing and stay
        // silent.
        Assert.Equal(3, 通知);
        技能.消耗能量(500);
        Assert.Equal(0, 技能.能量值);
        Assert.Equal(0, 全局.实例.玩家能量条.获取值());
    }

    [Fact]
    public void 技能只在不忙且能量足够时进入并扣能量_结束技能只结束技能()
    {
        角色技能 技能 = 准备(0, dx: 6, 充能: false);
        // The skill costs 60 (100 → 40 below), so 59 is not enough and L is refused.
        技能.回复能量(59);
        测试.执行("press L");
        Assert.Equal("idle", 状态());
        技能.回复能量(41);
        测试.执行("press J");
        技能.激活技能(0);
        // During the attack, activating the skill is refused and ending the skill does not end the
        // attack; the energy stays at 100.
        技能.结束技能();
        Assert.Equal("攻击-基础攻击", 状态());
        Assert.Equal(100, 技能.能量值);
        Host.Frame(30);
        float x = 玩家.transform.position.x;
        测试.执行("press L");
        Assert.Equal("技能-极速冲击", 状态());
        Assert.Equal(40, 技能.能量值);
        // The skill moves the player to a layer that passes through creatures; ending it restores
        // the 玩家 layer.
        Assert.Equal(LayerMask.NameToLayer("不碰撞生物"), 玩家.layer);
        // The per-step effect runs once a fixed step: 8 × 0.02 forward.
        Host.Frame(5);
        Assert.Equal(x + 0.16f * 5, 玩家.transform.position.x, 2);
        // A second activation during the skill is refused and costs nothing.
        技能.激活技能(0);
        Assert.Equal(40, 技能.能量值);
        技能.结束技能();
        Assert.Equal("idle", 状态());
        Assert.Equal(LayerMask.NameToLayer("玩家"), 玩家.layer);
        Assert.False(子("模型/技能特效").activeSelf);
        // This character has only one skill, at index 0.
        Assert.Throws<ArgumentOutOfRangeException>(() => 技能.激活技能(1));
    }

    [Fact]
    public void 小剑士冲刺穿过敌人只打一次并得到盾_普攻回血()
    {
        准备(0);
        测试.执行("press L");
        Assert.True(子("拖尾").activeSelf);
        Host.Frame(15);
        Assert.Equal("idle", 状态());
        Assert.InRange(玩家.transform.position.x, 1.4f, 1.7f);
        // The dash hits the monster once for 40 × 2.5 = 100.
        Assert.Equal(1000 - 40 * 2.5f, 血(怪));
        Assert.InRange(怪.GetComponent<光眩晕>().眩晕值, 10, 20);
        Host.Frame(15);
        Assert.Equal(1, 子("盾").GetComponent<SpriteRenderer>().color.a, 2);
        玩家.GetComponent<生命>().造成伤害(100, 怪);
        // With the shield up, 40 of the 100 gets through: 800 → 760.
        Assert.Equal(760, 血(玩家));
        Host.Frame(200);
        Assert.Equal(0, 子("盾").GetComponent<SpriteRenderer>().color.a, 2);
        玩家.GetComponent<生命>().造成伤害(100, 怪);
        // Once the shield has faded, the full 100 lands: 760 → 660.
        Assert.Equal(660, 血(玩家));
        怪.transform.position = 玩家.transform.position + Vector3.right;
        测试.执行("press J", "wait 30");
        // A basic hit heals 800 / 32 = 25.
        Assert.Equal(660 + 800 / 32f, 血(玩家));
    }

    [Fact]
    public void 星辰天仙一秒后四颗流星落在前方敌人_溅射与眩晕_持续回血()
    {
        准备(1, dx: 3);
        GameObject 云 = 放("怪物/云朵怪", 3.8f, 2);
        玩家.GetComponent<生命>().造成伤害(100, null);
        测试.执行("press L", "wait 49");
        Assert.Equal(504.8f, 血(玩家), 1);
        var 流星 = new System.Collections.Generic.HashSet<GameObject>();
        // Stops at the first frame the meteors deal damage (at most 200 frames), while collecting
        // every meteor object seen.
        for (int i = 0; i < 200 && 血(怪) == 1000; i++)
        {
            Host.Frame(1);
            流星.UnionWith(Host.SceneObjects().FindAll(o => o.name.StartsWith("星辰天仙流星")));
        }
        Assert.Equal(940, 血(怪));
        // Splash reaches the cloud, 0.8 to the right and 2 up, for the same 60 damage.
        Assert.Equal(940, 血(云));
        Assert.InRange(怪.GetComponent<光眩晕>().眩晕值, 12, 12.5f);
        Assert.InRange(云.GetComponent<光眩晕>().眩晕值, 49, 50);
        for (int i = 0; i < 60; i++)
        {
            Host.Frame(1);
            流星.UnionWith(Host.SceneObjects().FindAll(o => o.name.StartsWith("星辰天仙流星")));
        }
        // The set keeps each meteor once across frames, so this counts the distinct meteors.
        Assert.Equal(4, 流星.Count);
        Assert.Equal("idle", 状态());
    }

    [Fact]
    public void 狂斧武神八秒内攻击眩晕_狂暴分档加伤加速()
    {
        角色技能 技能 = 准备(2, dx: 1);
        测试.执行("press L");
        // This skill does not keep the player busy: the state is idle at once, and the 60 cost is
        // already paid.
        Assert.Equal("idle", 状态());
        Assert.Equal(40, 技能.能量值);
        Host.Frame(25);
        Assert.Equal(1, 子("技能狂暴特效").GetComponent<SpriteRenderer>().color.a, 2);
        测试.执行("press J", "wait 15");
        Assert.InRange(怪.GetComponent<光眩晕>().眩晕值, 20, 30);
        狂斧武神 狂斧 = 玩家.GetComponent<狂斧武神>();
        // Each hit adds 10 frenzy. It holds for 95 frames and is back to 0 within 50 more.
        Assert.Equal(10, 狂斧.狂暴值);
        Host.Frame(95);
        Assert.Equal(10, 狂斧.狂暴值);
        Host.Frame(50);
        Assert.Equal(0, 狂斧.狂暴值);
        Host.Frame(250);
        Assert.Equal(0, 子("技能狂暴特效").GetComponent<SpriteRenderer>().color.a, 2);
        狂斧.狂暴值 = 50;
        测试.执行("press J", "wait 15");
        // The 8-second window is over, so the attack no longer stuns.
        Assert.Equal(0, 怪.GetComponent<光眩晕>().眩晕值);
        战斗 战斗 = 玩家.GetComponent<战斗>();
        移动跳跃 移动 = 玩家.GetComponent<移动跳跃>();
        // Frenzy 50 gives a damage modifier of 1.5 and 1.25 times the base speed of 2.5; at 90
        // these become 2 and 1.5 times.
        Assert.Equal(1.5f, 战斗.伤害修改器.获取值());
        Assert.Equal(2.5f * 1.25f, 移动.获取移动速度());
        Assert.Equal(0.5f, 子("模型").GetComponent<Renderer>().material.GetFloat("_Frenzy"));
        狂斧.狂暴值 = 90;
        // One frame lets the new frenzy value update the tier.
        Host.Frame(10);
        Assert.Equal(2f, 战斗.伤害修改器.获取值());
        Assert.Equal(2.5f * 1.5f, 移动.获取移动速度());
        Assert.Equal(15, 子("狂暴特效").GetComponent<ParticleSystem>().emission.rateOverTime.constant);
    }

    [Fact]
    public void 月亮女孩坐月飞行十二秒_幻月冻结前方敌人_攻击冰冻()
    {
        准备(3, "怪物/火焰怪", 3);
        测试.执行("press L", "wait 40");
        Assert.Equal("idle", 状态());
        GameObject 幻月 = Host.SceneObjects().Find(o => o.name.StartsWith("月亮女孩-幻月"));
        Assert.Equal(3, 幻月.transform.position.x, 1);
        Assert.True(怪.GetComponent<冰冻>().冰冻值 > 0);
        Assert.Equal(0, 玩家.GetComponent<冰冻>().冰冻值);
        Assert.True(子("模型/坐月").activeSelf);
        Assert.Equal(3, 子("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius, 2);
        直射攻击 射 = 玩家.GetComponent<直射攻击>();
        // During the flight the weapon changes to ice moons with unlimited pierce (−1) and a range
        // of 9.
        Assert.Equal((-1, 9f, "月亮女孩冰月"), (射.穿透个数, 射.射程, 射.投掷物.name));
        Host.Frame(200);
        怪.GetComponent<冰冻>().冰冻值 = 0;
        测试.执行("press J", "wait 30");
        Assert.InRange(怪.GetComponent<冰冻>().冰冻值, 9, 10);
        测试.执行("hold W 25");
        // Holding W during the flight lifts the player to about 3.
        Assert.InRange(玩家.transform.position.y, 3, 3.3f);
        // 40 + 200 + 30 + 25 + 330 = 625 frames, or 12.5 s, which is past the 12-second flight, so
        // gravity, the model and the weapon are restored.
        Host.Frame(330);
        Assert.Equal(1, 玩家.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(子("模型/坐月").activeSelf);
        Assert.Equal((2, 6f, "月亮女孩月刃"), (射.穿透个数, 射.射程, 射.投掷物.name));
    }

    [Fact]
    public void 雪原鹿人冲撞到敌人_双倍伤害冻结周围并复原鹿角()
    {
        准备(4);
        GameObject 远 = 放("怪物/黏液爬行者", -2.5f);
        测试.执行("press L");
        Assert.True(子("模型/角1-充能").activeSelf);
        Assert.False(子("模型/角1").activeSelf);
        Host.Frame(12);
        // The charge hits the monster ahead for 45 × 2 = 90; the slime behind takes no damage but
        // is frozen like the monster.
        Assert.Equal(1000 - 45 * 2, 血(怪));
        Assert.Equal(1000, 血(远));
        Assert.InRange(怪.GetComponent<冰冻>().冰冻值, 49, 50);
        Assert.InRange(远.GetComponent<冰冻>().冰冻值, 49, 50);
        Assert.NotNull(Host.SceneObjects().Find(o => o.name.StartsWith("雪原鹿人技能特效")));
        Assert.Equal("idle", 状态());
        Assert.True(子("模型/角1").activeSelf);
        Assert.False(子("模型/角1-充能").activeSelf);
        远.transform.position = 玩家.transform.position + new Vector3(-1, 0, 0);
        远.GetComponent<冰冻>().冰冻值 = 10;
        // Turning 180° about y makes the player face the slime now 1 unit behind.
        玩家.transform.rotation = Quaternion.Euler(0, 180, 0);
        测试.执行("press J", "wait 30");
        // Raised to the cap 12 by the hit, then 16 steps of decay (√1000 × 0.2 per second).
        Assert.Equal(12 - 16 * 0.1265f, 远.GetComponent<冰冻>().冰冻值, 2);
    }

    [Fact]
    public void 烟花炮手齐放六发_后坐力_溅射燃烧不重复命中()
    {
        准备(5, dx: 2.5f);
        GameObject 旁 = 放("怪物/黏液爬行者", 3.3f);
        测试.执行("press L", "wait 16");
        float[] 速度 = Host.SceneObjects().FindAll(o => o.name.StartsWith("烟花炮手烟花弹")).Select(o => o.GetComponent<投掷物>().速度).ToArray();
        // The six shells leave at speeds 0.6 apart, from 4.5 to 7.5, rounded to one decimal.
        Assert.Equal(new[] { 4.5f, 5.1f, 5.7f, 6.3f, 6.9f, 7.5f }, 速度.Select(v => (float)Math.Round(v, 1)));
        Assert.Equal(0, 玩家.GetComponent<移动跳跃>().获取移动速度());
        // Recoil pushes the player back while walking speed is 0.
        Assert.True(玩家.GetComponent<Rigidbody2D>().velocity.x < 0);
        Host.Frame(30);
        // Equal health shows that every shell's splash hit both monsters. A multiple of 45 means
        // whole hits, with at least two landing.
        Assert.Equal(血(怪), 血(旁));
        Assert.Equal(0, (1000 - 血(怪)) % 45);
        Assert.True(血(怪) <= 1000 - 2 * 45);
        Assert.Equal(30, 怪.GetComponent<燃烧>().燃烧值);
        // Burn stays at 30 on each monster however many shells hit.
        Assert.Equal(30, 旁.GetComponent<燃烧>().燃烧值);
        GameObject 烟花 = Host.SceneObjects().Find(o => o.name.StartsWith("烟花特效"));
        Assert.StartsWith("烟花粒子-", 烟花.GetComponent<Renderer>().material.mainTexture.name);
        Host.Frame(10);
        Assert.Equal("idle", 状态());
        Assert.Equal(2.5f, 玩家.GetComponent<移动跳跃>().获取移动速度());
    }

    [Fact]
    public void 弓箭手飓风卷前移吸引并按半秒伤害_淡入淡出()
    {
        准备(6, "怪物/黏液爬行者", 3);
        测试.执行("press L", "wait 15");
        GameObject 风 = Host.SceneObjects().Find(o => o.name.StartsWith("弓箭手龙卷风"));
        Material 材质 = 风.transform.Find("风身").GetComponent<Renderer>().material;
        Host.Frame(50);
        Assert.InRange(风.transform.position.x, 1.4f, 1.6f);
        Assert.Equal(1, 材质.GetFloat("_AlphaMult"), 2);
        Assert.True(怪.transform.position.x < 2.5f);
        Host.Frame(130);
        Assert.InRange(材质.GetFloat("_AlphaMult"), 0.1f, 0.9f);
        // Each half-second tick does 25 × 0.3 × 0.5 = 3.75, so the damage taken must be a whole
        // number (at least 2) of ticks.
        float 跳数 = (1000 - 血(怪)) / (25 * 0.3f * 0.5f);
        Assert.True(跳数 >= 2);
        Assert.Equal(Math.Round(跳数), 跳数, 3);
        Host.Frame(30);
        // 15 + 50 + 130 + 30 frames after the skill, the tornado object is destroyed.
        Assert.False(风);
    }
}
