// Issue 7: burn, ground fire, freeze, stun, hunger, eating, speech bubbles and traits.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the status systems through the test host and checks their numbers frame by frame:
/// burning, ground fire, freezing, stun, hunger, eating, speech bubbles and traits. Each test
/// starts with 进入, which stores the player in the shared static 玩家 field, so the tests must call it
/// before they touch 玩家. Time passes only through Host.Frame or scripted 测试.执行 commands. The
/// expected values treat 25 frames as half a second and 150 frames as three seconds.
/// </summary>
public class 状态测试
{
    static GameObject 玩家;

    /// <summary>
    /// Clears monsters after starting, so only objects a test places itself can affect the player.
    /// </summary>
    static GameObject 进入()
    {
        玩家 = 游戏.进入();
        游戏.清除怪物();
        return 玩家;
    }

    static float 血(GameObject 物体) => 物体.GetComponent<生命>().生命值;
    static float 燃(GameObject 物体) => 物体.GetComponent<燃烧>().燃烧值;
    static float 冻(GameObject 物体) => 物体.GetComponent<冰冻>().冰冻值;
    static float 速(GameObject 物体) => 物体.GetComponent<移动跳跃>().获取移动速度();
    /// <summary>
    /// Matches only instantiated copies, identified by the "(Clone)" suffix.
    /// </summary>
    static List<GameObject> 找(string 名称) => Host.SceneObjects().FindAll(o => o.name == 名称 + "(Clone)");
    static GameObject 特效(GameObject 物体, string 名称) => 物体.transform.Find(名称 + "(Clone)").gameObject;
    /// <summary>
    /// Reads the first bubble found and throws if there is none, so a line must already have been
    /// spoken.
    /// </summary>
    static string 台词文本() => 找("台词")[0].transform.Find("文本").GetComponent<TMP_Text>().text;

    [Fact]
    public void 燃烧先融冰不降低已有值_每半秒伤害_冰冻与水灭火()
    {
        进入();
        // Burning melts ice first: freeze 5 and then burn 12 leaves freeze at 0 and burn at 12 - 5
        // = 7.
        全局.增加冰冻值(玩家, 5, 20);
        全局.增加燃烧值(玩家, 12, 30);
        Assert.Equal(0, 冻(玩家));
        Assert.Equal(7, 燃(玩家));
        // A capped add raises the value only up to its cap and never lowers it: 50 capped at 30
        // gives 30, and a later 5 capped at 10 leaves it at 30.
        全局.增加燃烧值(玩家, 50, 30);
        全局.增加燃烧值(玩家, 5, 10);
        Assert.Equal(30, 燃(玩家));
        Host.Frame(1);
        GameObject 特效 = 状态测试.特效(玩家, "燃烧特效");
        Assert.True(特效.activeSelf);
        // Burning costs 30 health per 25 frames: 770 after the first half second and 740 after the
        // second.
        Host.Frame(25);
        Assert.Equal(770, 血(玩家));
        Host.Frame(25);
        Assert.Equal(740, 血(玩家));
        // Freeze 10 against burn 30 is spent putting out fire: burn drops to 20 and no freeze is
        // left.
        全局.增加冰冻值(玩家, 10, 20);
        Assert.Equal(20, 燃(玩家));
        Assert.Equal(0, 冻(玩家));
        // Water at the player's position clears burning and halves the 3.5 move speed.
        游戏.放置("方块/水块", 0, 0.75f);
        Host.Frame(2);
        Assert.Equal(0, 燃(玩家));
        Assert.Equal(3.5f * 0.5f, 速(玩家));
        Host.Frame(30);
        Assert.False(特效.activeSelf);
    }

    [Fact]
    public void 火焰怪击中留下地火_地火烧人_七秒后向两侧蔓延()
    {
        进入();
        GameObject 怪 = 游戏.放置("怪物/火焰怪", -3, 0.25f);
        // Waits up to 200 frames for the monster's hit to leave a ground fire, then destroys the
        // monster so any later burn comes only from the fire.
        for (int i = 0; i < 200 && 找("地火").Count == 0; i++)
            Host.Frame(1);
        UnityEngine.Object.Destroy(怪);
        Host.Frame(2);
        GameObject 火 = 找("地火")[0];
        Assert.Equal(0, 火.transform.position.y);
        // A doubled x with no fractional part means the fire sits on a 0.5 grid.
        Assert.Equal(0, 火.transform.position.x * 2 % 1);
        玩家.transform.position = 火.transform.position + new Vector3(0, 0.25f, 0);
        Host.Frame(60);
        Assert.True(燃(玩家) > 0);
        float 生命 = 血(玩家);
        Host.Frame(25);
        Assert.True(血(玩家) < 生命);
        Assert.Single(找("地火"));
        // After 2 + 60 + 25 + 300 frames (over seven seconds), the fire has spread one 0.5 cell to
        // each side.
        Host.Frame(300);
        List<GameObject> 火组 = 找("地火");
        Assert.Equal(3, 火组.Count);
        Assert.Contains(火组, o => o.transform.position.x == 火.transform.position.x + 0.5f);
        Assert.Contains(火组, o => o.transform.position.x == 火.transform.position.x - 0.5f);
    }

    [Fact]
    public void 地火对齐可燃地块_不可燃或重复时消失_烧值封顶三秒()
    {
        进入();
        // 1.3 snaps to the flammable cell at 1.5. The fire placed over the rock block has to
        // disappear.
        GameObject 火 = 游戏.放置("地火", 1.3f, 0.3f);
        游戏.放置("方块/岩石块", 20, 0);
        GameObject 岩上 = 游戏.放置("地火", 20, 0.3f);
        Host.Frame(50);
        Assert.Equal(new Vector3(1.5f, 0, 0), 火.transform.position);
        Assert.False(岩上);
        // 1.4 snaps to the same 1.5 cell, so this duplicate is removed while the first fire
        // survives.
        GameObject 重复 = 游戏.放置("地火", 1.4f, 0.3f);
        玩家.transform.position = new Vector3(1.5f, 0.25f, 0);
        Host.Frame(200);
        Assert.False(重复);
        Assert.True(火);
        // Even after 200 frames standing in the fire, burn stops at 30.
        Assert.Equal(30, 燃(玩家), 3);
    }

    [Fact]
    public void 冰冻先灭火_按根号最大生命减速减动画_满冻显示冰_未满时冰缩小消失_五分之一眩晕速率消退_幻月只冻非队友()
    {
        进入();
        GameObject 怪 = 技能测试.放("怪物/黏液爬行者", 2, 生命值: 100);
        Host.Frame(1);
        // Freeze 10 puts out burn 4 and leaves 6. The next add is capped at 5, which is below 6,
        // so it changes nothing.
        全局.增加燃烧值(怪, 4, 30);
        全局.增加冰冻值(怪, 10, 20);
        全局.增加冰冻值(怪, 2, 5);
        Assert.Equal(0, 燃(怪));
        Assert.Equal(6, 冻(怪));
        Host.Frame(1);
        // Freeze decays 0.04 per frame, one fifth of the 0.2 per frame stun decay below. With max
        // health 100 the slow is 5.96 / 10, so speed and idle animation give 0.404 and _Freeze
        // gives 0.596.
        Assert.Equal(5.96f, 冻(怪), 4);
        Assert.Equal(0.404f, 速(怪), 4);
        Assert.Equal(0.404f, 怪.GetComponent<Animation>()["idle"].speed, 4);
        Assert.Equal(0.596f, 怪.transform.Find("模型").GetComponent<Renderer>().material.GetFloat("_Freeze"), 4);
        // At 15.96, which is 10 or more, two full-size ice sprites show, one in front of the
        // monster and one behind it.
        全局.增加冰冻值(怪, 10, 20);
        Host.Frame(26);
        List<GameObject> 冰 = new List<Transform>(怪.GetComponentsInChildren<Transform>(true)).FindAll(t => t.name == "冰冻特效(Clone)").ConvertAll(t => t.gameObject);
        Assert.Equal(new[] { "身前", "身后" }, 冰.ConvertAll(o => o.GetComponent<SpriteRenderer>().sortingLayerName));
        Assert.All(冰, o => Assert.Equal(Vector3.one, o.transform.localScale));
        // Stun overrides the freeze slowdown and stops the animation entirely.
        怪.GetComponent<光眩晕>().增加眩晕值(1, 1);
        Host.Frame(1);
        Assert.Equal(0, 怪.GetComponent<Animation>()["idle"].speed);
        var 比例 = new List<float>();
        // Samples the ice scale only while ice is still visible and freeze is below 10. These
        // shrink samples must start above 0.9, fall strictly and last about 25 frames.
        for (int i = 0; i < 150; i++, Host.Frame(1))
            if (冰[0].activeSelf && 冻(怪) < 10)
                比例.Add(冰[0].transform.localScale.x);
        // Counts 26 + 1 + 150 = 177 frames of 0.04 decay from 15.96.
        Assert.Equal(15.96f - 0.04f * 177, 冻(怪), 3);
        Assert.InRange(比例.Count, 24, 26);
        Assert.True(比例[0] > 0.9f && 比例.Zip(比例.Skip(1)).All(对 => 对.Second < 对.First));
        Assert.All(冰, o => Assert.False(o.activeSelf));
        // Freeze just past 10 brings the ice back. After 42 frames it is about 8.42, the shrink
        // has ended and both sprites are hidden.
        怪.GetComponent<冰冻>().冰冻值 = 10.1f;
        Host.Frame(2);
        Assert.True(冰[0].activeSelf);
        Host.Frame(40);
        Assert.All(冰, o => Assert.False(o.activeSelf));
        怪.GetComponent<冰冻>().冰冻值 = 0;
        游戏.放置("月亮女孩-幻月", 1, 1.5f);
        Host.Frame(26);
        // 幻月 adds 0.16 per frame to the monster and nothing to the player: 26 frames of gain minus
        // 25 frames of decay.
        Assert.Equal(26 * 0.16f - 25 * 0.04f, 冻(怪), 3);
        Assert.Equal(0, 冻(玩家));
    }

    [Fact]
    public void 光眩晕时停移动停AI停动画并显示特效_按根号最大生命消退后恢复()
    {
        进入();
        GameObject 怪 = 游戏.放置("怪物/黏液爬行者", 2, 0.25f);
        怪.GetComponent<生命>().最大生命值 = 100;
        Host.Frame(10);
        光眩晕 眩晕 = 怪.GetComponent<光眩晕>();
        眩晕.增加眩晕值(50, 30);
        眩晕.增加眩晕值(5, 10);
        Assert.Equal(30, 眩晕.眩晕值);
        Host.Frame(1);
        float x = 怪.transform.position.x;
        Host.Frame(20);
        Assert.Equal(x, 怪.transform.position.x);
        Assert.Equal(0, 速(怪));
        Assert.True(怪.GetComponent<AI>().AI不可运行.获取值());
        Assert.Equal(0, 怪.GetComponent<Animation>()["移动"].speed);
        Assert.True(特效(怪, "眩晕特效").activeSelf);
        // 10 * 0.02 = 0.2 per frame with max health 100, over 21 frames.
        Assert.Equal(30 - 10 * 0.02f * 21, 眩晕.眩晕值, 3);
        // 30 points at 0.2 per frame run out by frame 150. After that, speed, AI, animation and
        // the effect are restored, and the monster moves again.
        Host.Frame(130);
        Assert.Equal(1, 速(怪));
        Assert.False(怪.GetComponent<AI>().AI不可运行.获取值());
        Assert.Equal(1, 怪.GetComponent<Animation>()["移动"].speed);
        Assert.False(特效(怪, "眩晕特效").activeSelf);
        Host.Frame(5);
        Assert.NotEqual(x, 怪.transform.position.x);
    }

    [Fact]
    public void 饥饿从满每秒消耗_跌破25说饥饿台词_为0时每秒扣一成生命_饥饿条跟随()
    {
        进入();
        饥饿 饥饿 = 玩家.GetComponent<饥饿>();
        Assert.Equal(100, 饥饿.饥饿度);
        Host.Frame(50);
        // Every 50 frames consume 25/60 of hunger, and the bar reads hunger / 100.
        Assert.Equal(100 - 25 / 60f, 饥饿.饥饿度, 4);
        Assert.Equal(饥饿.饥饿度 / 100, 全局.实例.玩家饥饿条.获取值(), 4);
        饥饿.设置饥饿度(25.2f);
        Host.Frame(50);
        Assert.Equal("肚子好饿……", 台词文本());
        // At 0 hunger, each 50 frames remove 80 health, a tenth of 800.
        饥饿.设置饥饿度(0.1f);
        Host.Frame(50);
        Assert.Equal(720, 血(玩家));
        Host.Frame(50);
        Assert.Equal(640, 血(玩家));
        Assert.Equal(0, 全局.实例.玩家饥饿条.获取值());
    }

    [Fact]
    public void 按E吃掉一格内所有食物_恢复饥饿与生命_饱时说吃饱_野猪掉猪肉()
    {
        进入();
        Assert.Equal(3, 找("南瓜").Count);
        玩家.GetComponent<饥饿>().设置饥饿度(50);
        玩家.GetComponent<生命>().设置生命值(400);
        // Pumpkins 0.5 and 0.6 away are within one unit and the one at 1.5 is not, so a single E
        // eats both near pumpkins.
        GameObject 甲 = 游戏.放置("食物/南瓜", 0.5f, 0.25f), 乙 = 游戏.放置("食物/南瓜", -0.6f, 0.25f);
        GameObject 远 = 游戏.放置("食物/南瓜", 1.5f, 0.25f);
        测试.执行("wait 1", "press E");
        Assert.Equal(100, 玩家.GetComponent<饥饿>().饥饿度);
        // Each pumpkin restores a fifth of 800: 400 + 2 * 160 = 720.
        Assert.Equal(400 + 2 * 0.2f * 800, 血(玩家));
        Assert.False(甲 || 乙);
        Assert.True(远);
        远.transform.position = 玩家.transform.position;
        // At full hunger the food is refused and the full line is spoken instead.
        测试.执行("press E");
        Assert.True(远);
        Assert.Equal("吃不下了，留着下次吧。", 台词文本());
        // With the hunger component removed, eating is no longer refused.
        UnityEngine.Object.Destroy(玩家.GetComponent<饥饿>());
        测试.执行("wait 1", "press E");
        Assert.False(远);
        GameObject 猪 = 游戏.放置("中立生物/野猪", 3, 0.25f);
        Host.Frame(2);
        猪.GetComponent<生命>().击杀();
        Assert.NotNull(找("猪肉")[0].GetComponent<食物>());
    }

    [Fact]
    public void 台词按字数定大小_取气泡颜色_弹出跟随_新的替换旧的_三秒后消失()
    {
        进入();
        GameObject 怪 = 技能测试.放("怪物/黏液爬行者", 1, 生命值: 100);
        台词 台词 = 玩家.GetComponent<台词>();
        台词.气泡颜色 = new Color(1, 0, 0, 1);
        测试.执行("press J");
        GameObject 旧 = 找("台词")[0];
        Assert.Equal("看剑！", 台词文本());
        // Bubble size follows text length: 3 characters give 120 by 60, and 10 characters give 260
        // by 90.
        Assert.Equal(new Vector2(120, 60), 旧.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal(new Color(1, 0, 0, 1), 旧.transform.Find("气泡").GetComponent<UnityEngine.UI.Image>().color);
        // The bubble pops in from below full scale and reaches 1 within 15 frames.
        Assert.True(旧.transform.localScale.x < 1);
        Host.Frame(15);
        Assert.Equal(Vector3.one, 旧.transform.localScale);
        玩家.transform.position += new Vector3(-1, 0, 0);
        Host.Frame(1);
        Assert.Equal(玩家.transform.position + new Vector3(0, 1.9f, 0), 旧.transform.position);
        GameObject 新 = 台词.说话("一二三四五六七八九十");
        Host.Frame(1);
        // Speaking again destroys the previous bubble.
        Assert.False(旧);
        Assert.Equal(new Vector2(260, 90), 新.GetComponent<RectTransform>().sizeDelta);
        // A trigger with no entry in 台词组 creates no bubble.
        台词.台词组.Remove(global::台词.触发时机.吃饱);
        台词.触发台词(global::台词.触发时机.吃饱);
        // The bubble lives 150 frames: it is still present after 149 and gone after 151.
        Host.Frame(148);
        Assert.True(新);
        Assert.Single(找("台词"));
        Host.Frame(2);
        Assert.False(新);
    }

    [Fact]
    public void 特点近战抵抗与逃生能力_未知名称抛出()
    {
        // Lookup goes through a default 特点 value, and an unknown name throws.
        Assert.Throws<KeyNotFoundException>(() => default(特点).获取特点("飞天"));
        进入();
        特点 抵抗 = default(特点).获取特点("近战抵抗");
        Assert.Equal("近战抵抗", 抵抗.名称);
        抵抗.当开始时(玩家);
        玩家.GetComponent<生命>().造成伤害(100, null);
        Assert.Equal(700, 血(玩家));
        // With a slime 0.9 away, the same 100 damage costs only 75.
        技能测试.放("怪物/黏液爬行者", 0.9f);
        Host.Frame(1);
        玩家.GetComponent<生命>().造成伤害(100, null);
        Assert.Equal(625, 血(玩家));
        特点 逃生 = default(特点).获取特点("逃生能力");
        // No bonus at full health, half again at 150, and back to 3.5 after healing to 250.
        逃生.update(玩家);
        Assert.Equal(3.5f, 速(玩家));
        玩家.GetComponent<生命>().设置生命值(150);
        逃生.update(玩家);
        Assert.Equal(3.5f * 1.5f, 速(玩家));
        玩家.GetComponent<生命>().恢复生命(100);
        逃生.update(玩家);
        Assert.Equal(3.5f, 速(玩家));
    }

    [Fact]
    public void 特点蓄力一击四秒不攻击三倍伤害_攻击后重置_草地飞驰上草后加速离开后恢复()
    {
        进入();
        default(特点).获取特点("蓄力一击").当开始时(玩家);
        default(特点).获取特点("草地飞驰").当开始时(玩家);
        乘法修改器 伤害 = 玩家.GetComponent<战斗>().伤害修改器;
        GameObject 怪 = 技能测试.放("怪物/黏液爬行者", 1);
        测试.执行("wait 1");
        Assert.Equal(3, 伤害.获取值());
        测试.执行("press J", "wait 30");
        // The charged hit deals 3 * 40 of 1000 and resets the multiplier to 1. It is still 1 after
        // 180 frames and 3 again by 210, over four seconds later.
        Assert.Equal(1000 - 3 * 40, 血(怪));
        Assert.Equal(1, 伤害.获取值());
        Host.Frame(150);
        Assert.Equal(1, 伤害.获取值());
        Host.Frame(30);
        Assert.Equal(3, 伤害.获取值());
        Assert.Equal(3.5f, 速(玩家));
        // Moving over grass raises speed by half, and lifting the player 20 units away restores
        // 3.5.
        测试.执行("hold A 20");
        Assert.Equal(3.5f * 1.5f, 速(玩家));
        玩家.transform.position += Vector3.up * 20;
        Host.Frame(2);
        Assert.Equal(3.5f, 速(玩家));
    }
}
