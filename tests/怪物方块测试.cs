// Issue 9: the monsters' AI, the boar, the fire monster and the robot, monster lists, blocks and
// the small parts, through the start's level and prefabs.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static 战斗测试;

public class 怪物方块测试
{
    static float X(GameObject g) => g.transform.position.x;
    /// <summary>
    /// Facing left means a y turn of about 180°, read back as euler y above 90.
    /// </summary>
    static bool 朝左(GameObject g) => g.transform.eulerAngles.y > 90;
    /// <summary>
    /// Steps one frame at a time until the condition holds, giving up after 400 frames without
    /// failing; the asserts after it catch a timeout.
    /// </summary>
    static void 等(System.Func<bool> 条件) { for (int i = 0; i < 400 && !条件(); i++) Host.Frame(1); }

    [Fact]
    public void 来回走动_眩晕停_崖边转身_攻击时站定_逃跑背向跑开()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 史 = 怪("黏液爬行者", 3.5f, true);
        AI 脑 = 史.GetComponent<AI>();
        脑.AI不可运行.设置值("眩晕", true);
        测试.执行("wait 20");
        Assert.Equal(3.5f, X(史));
        脑.AI不可运行.移除值("眩晕");
        float 最 = 0;
        // Tracks the largest x reached and stops once the slime is 0.2 back from it; that turning
        // point must lie in 4.5..4.8.
        等(() => (最 = Mathf.Max(最, X(史))) > X(史) + 0.2f);
        Assert.InRange(最, 4.5f, 4.8f);
        Assert.True(朝左(史));
        等(() => 态(史) == "攻击-基础攻击");
        float 站 = X(史);
        测试.执行("wait 25");
        // While attacking it stays where it stopped, and after 25 frames the player's health reads
        // 785.
        Assert.Equal((站, 785f), (X(史), 命(玩).生命值));
        等(() => 态(史) == "移动");
        脑.逃跑(玩);
        // 逃跑 turns it to face right and it runs that way.
        Assert.False(朝左(史));
        站 = X(史);
        测试.执行("wait 5");
        Assert.True(X(史) > 站);
    }

    [Fact]
    public void 追踪_范围内最多每3秒转向玩家_崖边停步_范围外巡逻_攻击敌人()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        阵营对象 阵 = 玩.GetComponent<阵营对象>();
        // With the player in the monster faction the tree ignores it; switching back at the end
        // brings an attack within 2 frames.
        阵.所属阵营 = 阵营.怪物;
        GameObject 树 = 怪("树精怪", 3, true);
        测试.执行("wait 22");
        Assert.True(朝左(树) && X(树) < 2.7f);
        玩.transform.position = new Vector2(4.5f, 0.25f);
        测试.执行("wait 125");
        // Still facing left 125 frames after the player moved to its right, and facing right 30
        // frames later.
        Assert.True(朝左(树));
        测试.执行("wait 30");
        Assert.False(朝左(树));
        测试.执行("wait 250");
        // It follows the player right but stops in 4.6..4.8.
        Assert.InRange(X(树), 4.6f, 4.8f);
        玩.transform.position = new Vector2(-20, 0.25f);
        测试.执行("wait 5");
        Assert.True(朝左(树) && X(树) < 4.7f);
        玩.transform.position = new Vector2(2, 0.25f);
        阵.所属阵营 = 阵营.玩家;
        测试.执行("wait 2");
        Assert.Equal("攻击-基础攻击", 态(树));
    }

    [Fact]
    public void 浮动_在下方方块上最小最大高度间往返_近端减速_面向玩家_攻击敌人()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        阵营对象 阵 = 玩.GetComponent<阵营对象>();
        阵.所属阵营 = 阵营.怪物;
        GameObject 云 = 怪("云朵怪", 2, true, 1);
        var 高 = new List<float>();
        // Records the cloud's height each frame for 220 frames.
        for (int i = 0; i < 220; i++, Host.Frame(1))
            高.Add(云.transform.position.y);
        float 顶 = 高.Max();
        int 顶处 = 高.IndexOf(顶);
        // The top lies in 3.1..3.29 and the lowest point after it in 1.79..2.
        Assert.InRange(顶, 3.1f, 3.29f);
        Assert.InRange(高.Skip(顶处).Min(), 1.79f, 2);
        // The last rise into the top is under 0.02 while the largest rise per frame exceeds 0.035,
        // so it slows near the ends.
        Assert.True(顶 - 高[顶处 - 1] < 0.02f);
        Assert.True(高.Zip(高.Skip(1), (a, b) => b - a).Max() > 0.035f);
        Assert.True(朝左(云));
        玩.transform.position = new Vector2(4, 0.25f);
        测试.执行("wait 1");
        Assert.False(朝左(云));
        阵.所属阵营 = 阵营.玩家;
        测试.执行("wait 2");
        Assert.Equal("攻击-基础攻击", 态(云));
    }

    [Fact]
    public void 野猪_闲逛崖边转身_被打后追打攻击者_半血以下逃跑_死后掉猪肉()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 猪 = 游戏.放置("中立生物/野猪", 3.5f, 0.25f);
        中立AI 脑 = 猪.GetComponent<中立AI>();
        float 最 = 0;
        // Stops once the boar has gone right of 0 and walked back below 1.8; its turn point must
        // be in 4.5..4.8.
        等(() => (最 = Mathf.Max(最, X(猪))) > 0 && X(猪) < 1.8f);
        Assert.InRange(最, 4.5f, 4.8f);
        Assert.Null(脑.仇恨目标);
        // Pressing J hits the boar: its target becomes the player and its health drops to 80.
        测试.执行("press J", "wait 12");
        Assert.Same(玩, 脑.仇恨目标);
        Assert.Equal(80, 命(猪).生命值);
        等(() => 命(玩).生命值 < 800);
        Assert.Equal(780, 命(玩).生命值);
        命(猪).设置生命值(50);
        测试.执行("wait 50");
        float 距 = X(猪) - X(玩);
        // At 50 health it faces away from the player: left exactly when it is left of the player.
        Assert.Equal(距 < 0, 朝左(猪));
        测试.执行("wait 5");
        // Five frames later it is further from the player.
        Assert.True(Mathf.Abs(X(猪) - X(玩)) > Mathf.Abs(距));
        命(猪).设置生命值(0);
        // The 猪肉 drop appears where the boar died.
        Assert.Equal(猪.transform.position, 找("猪肉").transform.position);
    }

    [Fact]
    public void 火焰怪在第一个命中目标处留地火()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        怪("火焰怪", -3, true);
        测试.执行("wait 60");
        Assert.True(命(玩).生命值 < 800);
        Assert.InRange(X(找("地火")), -1, 0.5f);
    }

    [Fact]
    public void 机器人每10秒冲刺_穿过并各伤一次_崖边停_层恢复_死亡爆炸()
    {
        GameObject 玩 = 游戏.进入();
        游戏.清除怪物();
        GameObject 机 = 怪("机器人", 3);
        // Turned to face left before its first dash.
        机.transform.rotation = Quaternion.Euler(0, 180, 0);
        测试.执行("wait 2");
        // While dashing it sits on the 不碰撞生物 layer.
        Assert.Equal(("攻击-剑击", LayerMask.NameToLayer("不碰撞生物")), (态(机), 机.layer));
        测试.执行("wait 40");
        // The dash passes the player once: health drops to 740.
        Assert.Equal(740, 命(玩).生命值);
        Assert.InRange(X(机), -4.8f, -4.4f);
        测试.执行("wait 30");
        // After the dash it is idle again on the 怪物 layer.
        Assert.Equal(("idle", LayerMask.NameToLayer("怪物")), (态(机), 机.layer));
        测试.执行("wait 425");
        // 2 + 40 + 30 + 425 = 497 frames in it is still idle; by 502 it dashes again.
        Assert.Equal("idle", 态(机));
        测试.执行("wait 5");
        Assert.Equal("攻击-剑击", 态(机));
        玩.transform.position = 机.transform.position + Vector3.right;
        命(机).设置生命值(0);
        // Death spawns one explosion, which costs the player, one unit to its right, 50 health
        // (740 to 690) and pushes it right and up.
        Assert.Equal(1, 数("机器人死亡爆炸特效"));
        Assert.Equal(690, 命(玩).生命值);
        Vector2 速 = 玩.GetComponent<Rigidbody2D>().velocity;
        Assert.True(速.x > 0 && 速.y > 0);
    }

    [Fact]
    public void 刷怪列表按怪物等级取预制_无则为空()
    {
        测试.开始();
        刷怪列表 表 = ScriptableObject.CreateInstance<刷怪列表>();
        表.列表 = new[] { "怪物/黏液爬行者", "怪物/树精怪", "怪物/火焰怪", "怪物/云朵怪", "怪物/机器人", "方块/土块" }
            .Select(p => Resources.Load<GameObject>(p)).ToList();
        // Only these three of the six prefabs are picked for level 2, in list order; level 9 gives
        // an empty list.
        Assert.Equal(new[] { "树精怪", "火焰怪", "云朵怪" }, 表.获取等级怪物组(2).Select(g => g.name));
        Assert.Empty(表.获取等级怪物组(9));
    }

    [Fact]
    public void 方块对齐登记_阴影_凸出与默认描边_斜面贴图_摧毁后不可悬空方块落下()
    {
        游戏.进入();
        游戏.清除怪物();
        float 值(GameObject g, string 名) => g.GetComponentsInChildren<Renderer>()[0].material.GetFloat(名);
        float[] 边(GameObject g) => 方块.所有方向变量名.Select(n => 值(g, n)).ToArray();
        GameObject 放(string 名, float x, float y) { GameObject g = 游戏.放置("方块/" + 名, x, y); Host.Frame(1); return g; }
        string 图(GameObject g) => g.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite.name;
        GameObject 甲 = 放("土块", 1.3f, 2.2f);
        // Placing at (1.3, 2.2) snaps to (1.5, 2), and the block registers under that point.
        Assert.Equal(new Vector3(1.5f, 2, 0), 甲.transform.position);
        Assert.Same(甲, 全局.获取方块(new Vector2(1.5f, 2)));
        // A lone block has all eight edge values at 1 and shows its shadow.
        Assert.Equal(new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1 }, 边(甲).Append(值(甲, "_ShadowDisplay")));
        GameObject 乙 = 放("土块", 1.5f, 1.5f);
        放("土块", 2, 2);
        // With 乙 below and a block at (2, 2), 甲's shadow goes off and two of its edge values drop
        // to 0, while 乙 keeps its shadow.
        Assert.Equal((0f, 1f), (值(甲, "_ShadowDisplay"), 值(乙, "_ShadowDisplay")));
        Assert.Equal(new float[] { 1, 1, 1, 0, 1, 0, 1, 1 }, 边(甲));
        GameObject 岩 = 放("岩石块", 1, 2);
        // A rock at (1, 2) clears 甲's _Left but keeps all of its own edges.
        Assert.Equal(0, 值(甲, "_Left"));
        Assert.All(边(岩), v => Assert.Equal(1, v));
        Assert.Equal("岩石-左下斜", 图(岩));
        放("土块", 1, 1.5f);
        // The rock's sprite changes as blocks are added at (1, 1.5) and then (0.5, 2).
        Assert.Equal("岩石-左上斜", 图(岩));
        放("土块", 0.5f, 2);
        Assert.Equal("岩石-完整", 图(岩));
        Assert.Equal("岩石-右下斜", 图(放("岩石块", 2.5f, 2)));
        // Grass shows no shadow.
        Assert.Equal(0, 值(放("草", 4, 3), "_ShadowDisplay"));

        GameObject 底 = 全局.获取方块(new Vector2(3, -0.5f));
        // The level's block at (3, -0.5) starts with its shadow on and no top edge.
        Assert.Equal((1f, 0f), (值(底, "_ShadowDisplay"), 值(底, "_Up")));
        Object.Destroy(全局.获取方块(new Vector2(3, 0)));
        Host.Frame(1);
        // After the block at (3, 0) is destroyed, none is left at (3, 0.5) either.
        Assert.Null(全局.获取方块(new Vector2(3, 0.5f)));
        // The block below now shows its top edge, and the one at (2.5, 0) its right edge.
        Assert.Equal((1f, 1f), (值(底, "_ShadowDisplay"), 值(底, "_Up")));
        Assert.Equal(1, 值(全局.获取方块(new Vector2(2.5f, 0)), "_Right"));
    }

    [Fact]
    public void 动画过渡_自动销毁_烟花粒子朝向速度()
    {
        测试.开始();
        Animation 动 = new GameObject("动画").AddComponent<Animation>();
        过渡动画 过 = new 过渡动画 { 开始 = Host.Clip("开始", 0.2f, false), 循环 = Host.Clip("循环", 1, true), 结束 = Host.Clip("结束", 0.2f, false) };
        动.添加过渡动画(过);
        动.切入过渡动画(过);
        // Entering plays 开始, which hands over to 循环 within 12 frames; 切出 then plays 结束.
        Assert.True(动.IsPlaying("开始"));
        Host.Frame(12);
        Assert.True(动.IsPlaying("循环") && !动.IsPlaying("开始"));
        动.切出过渡动画(过);
        Assert.True(动.IsPlaying("结束"));
        过.开始 = null;
        动.切入过渡动画(过);
        // With no start clip, entering goes straight to 循环.
        Assert.True(动.IsPlaying("循环"));

        GameObject 烟 = 游戏.放置("烟花特效", 0, 0);
        Host.Frame(1);
        Transform 白 = 烟.transform.Find("白粒子");
        // The child's texture name is the parent's with 白 appended.
        Assert.Equal(烟.GetComponent<Renderer>().material.mainTexture.name + "白", 白.GetComponent<Renderer>().material.mainTexture.name);
        var 系 = new[] { 烟.GetComponent<ParticleSystem>(), 白.GetComponent<ParticleSystem>() };
        foreach (var 粒 in 系)
            粒.SetParticles(new[] { new ParticleSystem.Particle { velocity = new Vector3(1, 1, 0) }, new ParticleSystem.Particle { velocity = new Vector3(0, -1, 0) } }, 2);
        Host.Frame(1);
        foreach (var 粒 in 系)
        {
            var 组 = new ParticleSystem.Particle[2];
            粒.GetParticles(组);
            // Each particle's z rotation follows its velocity: (1, 1) gives 45° and (0, -1) gives
            // 180°.
            Assert.Equal(new[] { 45f, 180f }, 组.Select(p => Mathf.Round(p.rotation3D.z)));
        }
        Host.Frame(72);
        Assert.True(烟);
        Host.Frame(2);
        // The effect still exists 74 frames after placing and is gone two frames later.
        Assert.False(烟);
    }
}
