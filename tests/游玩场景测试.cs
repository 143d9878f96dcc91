// Issue 4: the play scene, from the start: character choice, game start, level, bars, menus.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class 游玩场景测试
{
    static GameObject 物体(string 名称) => Host.SceneObjects().Find(g => g.name == 名称);
    static T 子<T>(GameObject 父, string 路径) => 父.transform.Find(路径).GetComponent<T>();

    [Fact]
    public void 选择人物显示信息和评分且停在两端()
    {
        测试.开始("主菜单", 1);
        // One click of next from index 0 shows 星辰天仙.
        测试.执行("click 开始游戏", "click 选择下一个人物");
        GameObject 面板 = 物体("人物选择界面");
        Assert.Equal("星辰天仙", 子<TMP_Text>(面板, "名称").text);
        // Two clicks of previous from index 1 stop at 0, without wrapping round.
        测试.执行("click 选择上一个人物", "click 选择上一个人物", "wait 1");
        人物信息 信息 = 全局.可选人物[0];
        Assert.Equal("小剑士", 子<TMP_Text>(面板, "名称").text);
        Assert.Same(信息.头像, 子<Image>(面板, "头像/头像").sprite);
        Assert.Same(信息.大图, 子<Image>(面板, "大图").sprite);
        Assert.Equal(信息.特点描述, 子<TMP_Text>(面板, "特点").text);
        Assert.Equal(信息.人物介绍, 子<TMP_Text>(面板, "介绍").text);
        // Joins the four grades in a fixed order (health, output, range, speed), e.g. "CCEB".
        string 评分() => string.Concat(new[] { "生命", "输出", "射程", "速度" }.Select(n => 子<TMP_Text>(面板, "属性评分条-" + n + "/评分").text));
        Assert.Equal("CCEB", 评分());
        // Seven clicks of next from 0 stop at the last index, 6.
        for (int i = 0; i < 7; i++)
            测试.执行("click 选择下一个人物");
        测试.执行("wait 1");
        Assert.Equal("弓箭手", 子<TMP_Text>(面板, "名称").text);
        Assert.Equal(6, 面板.GetComponent<人物选择界面>().当前选择的人物下标);
        Assert.Equal("DDSB", 评分());
        GameObject 射程 = 面板.transform.Find("属性评分条-射程").gameObject;
        // Grade S fills the bar and colors the text pure red; grade D fills 2/6 of it.
        Assert.Equal(1f, 子<Image>(射程, "评分条").fillAmount, 3);
        Color 红 = 子<TMP_Text>(射程, "评分").color;
        Assert.Equal((1f, 0f, 0f), (红.r, 红.g, 红.b));
        Assert.Equal(2 / 6f, 子<Image>(面板, "属性评分条-生命/评分条").fillAmount, 3);
    }

    [Fact]
    public void 开始游戏生成人物摄像机跟随并显示头像()
    {
        GameObject 玩家 = 游戏.进入(2, 1);
        Assert.Equal("狂斧武神(Clone)", 玩家.name);
        Assert.False(物体("人物选择界面").activeSelf);
        Assert.False(物体("手机按钮").activeSelf);
        Assert.Same(全局.可选人物[2].头像, 全局.游玩界面.头像.获取头像());
        玩家.transform.position = new Vector3(-3, 0.25f, 0);
        // 40 frames let the camera catch up to within 0.1 of the player in x and y, while z stays
        // at −10.
        Host.Frame(40);
        Vector3 镜头 = Camera.main.transform.position;
        Assert.Equal(-3, 镜头.x, 1);
        Assert.Equal(0.25f, 镜头.y, 1);
        Assert.Equal(-10, 镜头.z);
    }

    [Fact]
    public void 生成十条地块并登记每个方块()
    {
        游戏.进入(0, 1);
        var 方块组 = Host.SceneObjects().Where(g => g.GetComponent<方块>()).ToList();
        Assert.Equal(方块组.Count, 全局.所有方块.Count);
        // Each block is registered under its own position, so looking up its position returns the
        // block itself.
        Assert.All(方块组, b => Assert.Same(b, 全局.获取方块(b.transform.position)));
        var 中心 = new float[10];
        for (int i = 0; i < 10; i++)
        {
            // Strips are 3 apart going down, with strip i's top at y = −3i.
            float y = -3 * i;
            var 顶 = 方块组.Where(b => b.transform.position.y == y).ToList();
            // e.g. 21 top blocks give a length of 10; the first strip is always 10, the others
            // from 2 to 12.
            int 长度 = (顶.Count - 1) / 2;
            Assert.InRange(长度, i == 0 ? 10 : 2, i == 0 ? 10 : 12);
            中心[i] = 顶.Average(b => b.transform.position.x);
            var 水 = 顶.Where(b => b.name.StartsWith("水块")).Select(b => b.transform.position.x).ToList();
            if (水.Count > 0)
                Assert.InRange(水.Min() - 顶.Min(b => b.transform.position.x), 1f, 1f);
            var 怪 = Host.SceneObjects().Where(g => g.GetComponent<AI>() && !g.name.StartsWith("野猪") && Mathf.Abs(g.transform.position.y - y - 0.5f) < 1.5f).Select(g => g.name).ToList();
            Assert.Equal(i == 0 ? 0 : 2, 怪.Count(n => n.StartsWith("黏液爬行者")));
            Assert.Equal(i == 5, 怪.Contains("机器人(Clone)"));
            bool 南瓜 = Host.SceneObjects().Any(g => g.name == "南瓜(Clone)" && Mathf.Abs(g.transform.position.y - y) < 0.5f);
            // Pumpkins are on strips 3, 6 and 9 only: i > 0, not 5, and a multiple of 3.
            Assert.Equal(i > 0 && i != 5 && i % 3 == 0, 南瓜);
        }
        Assert.Equal(0, 中心[0]);
        // The first strip is centered at 0, and more than five distinct centers show the strips
        // are shifted.
        Assert.True(中心.Distinct().Count() > 5);
        Assert.Contains(方块组, b => b.name.StartsWith("水块"));

        游戏.清除怪物();
        Host.Frame(750);
        Assert.Single(Host.SceneObjects(), g => g.name == "野猪(Clone)");
        游戏.放置("中立生物/野猪", 2, 0.25f);
        Host.Frame(750);
        // The placed boar plus the spawned one make 2, so no further boar spawned in the second
        // 750 frames.
        Assert.Equal(2, Host.SceneObjects().Count(g => g.name == "野猪(Clone)"));
    }

    [Fact]
    public void 设置地块长度调整水地和其他地块()
    {
        测试.开始("游玩场景");
        GameObject 水地 = new GameObject("水地");
        水地.AddComponent<SpriteRenderer>();
        BoxCollider2D 顶 = 水地.AddComponent<BoxCollider2D>();
        顶.size = new Vector2(1, 0.2f);
        BoxCollider2D 右 = 水地.AddComponent<BoxCollider2D>(), 左 = 水地.AddComponent<BoxCollider2D>();
        右.offset = new Vector2(1, 0);
        左.offset = new Vector2(-1, 0);
        GameObject 水 = new GameObject("水");
        水.transform.SetParent(水地.transform);
        水.AddComponent<SpriteRenderer>();
        水.AddComponent<BoxCollider2D>();
        // With length 6: sprite 6 × 1, top collider 5.25 wide, side colliders at ±2.8125 and
        // −0.25, and the child water 5.45 wide with a collider 0.45 high.
        全局.设置地块长度(水地, 6);
        Assert.Equal(new Vector2(6, 1), 水地.GetComponent<SpriteRenderer>().size);
        Assert.Equal(new Vector2(5.25f, 0.2f), 顶.size);
        Assert.Equal(new Vector2(2.8125f, -0.25f), 右.offset);
        Assert.Equal(new Vector2(-2.8125f, -0.25f), 左.offset);
        Assert.Equal(new Vector2(5.45f, 1), 水.GetComponent<SpriteRenderer>().size);
        Assert.Equal(new Vector2(5.45f, 0.45f), 水.GetComponent<BoxCollider2D>().size);

        GameObject 草地 = new GameObject("草地");
        草地.AddComponent<SpriteRenderer>();
        草地.AddComponent<BoxCollider2D>();
        // Ground without water has one collider, resized to the length by 0.5.
        全局.设置地块长度(草地, 4);
        Assert.Equal(new Vector2(4, 1), 草地.GetComponent<SpriteRenderer>().size);
        Assert.Equal(new Vector2(4, 0.5f), 草地.GetComponent<BoxCollider2D>().size);
    }

    [Fact]
    public void 玩家属性条跟随变化事件()
    {
        GameObject 玩家 = 游戏.进入(0, 1);
        游戏.清除怪物();
        Image 填充 = 子<Image>(全局.实例.玩家生命条.gameObject, "填充"), 过渡 = 子<Image>(全局.实例.玩家生命条.gameObject, "过渡");
        玩家.GetComponent<生命>().造成伤害(200, null);
        // The fill follows at once: 600 / 800 = 0.75.
        Assert.Equal(0.75f, 填充.fillAmount, 3);
        Host.Frame(1);
        // The transition bar lags behind and catches up to 0.75 within 25 frames.
        Assert.True(过渡.fillAmount > 0.8f);
        Host.Frame(25);
        Assert.Equal(0.75f, 过渡.fillAmount, 3);
        玩家.GetComponent<饥饿>().设置饥饿度(40);
        Assert.Equal(0.4f, 全局.实例.玩家饥饿条.获取值(), 3);
        玩家.GetComponent<角色技能>().设置能量值(30);
        Assert.Equal(0.3f, 全局.实例.玩家能量条.获取值(), 3);
        float 消耗 = 玩家.GetComponent<角色技能>().技能组[0].能量消耗;
        // The skill line sits at 300 × cost / 100 along the bar, e.g. 180 for a cost of 60.
        Assert.Equal(300 * 消耗 / 100, 全局.实例.玩家能量条.transform.Find("技能线").localPosition.x, 3);
    }

    [Fact]
    public void 菜单暂停按钮效果与失败界面()
    {
        GameObject 玩家 = 游戏.进入(0, 1);
        int 声音 = AudioSource.plays;
        测试.执行("click 打开菜单");
        // Opening the menu plays one sound and stops time.
        Assert.Equal(声音 + 1, AudioSource.plays);
        Assert.Equal(0, Time.timeScale);
        Assert.True(全局.实例.菜单.activeSelf);
        float 时间 = Time.time, 饥饿度 = 玩家.GetComponent<饥饿>().饥饿度;
        Vector3 位置 = 玩家.transform.position;
        测试.执行("point 关闭菜单", "wait 50");
        // While paused, 50 frames change neither time, position nor hunger.
        Assert.Equal(时间, Time.time);
        Assert.Equal(位置, 玩家.transform.position);
        Assert.Equal(饥饿度, 玩家.GetComponent<饥饿>().饥饿度);
        // Hovering scales the button to 1.125, and leaving brings it back to 1 within 5 frames.
        Assert.Equal(1.125f, 物体("关闭菜单").transform.localScale.x, 3);
        测试.执行("leave 关闭菜单", "wait 5");
        Assert.Equal(1, 物体("关闭菜单").transform.localScale.x, 3);
        测试.执行("click 关闭菜单", "wait 60");
        Assert.Equal(1, Time.timeScale);
        Assert.False(全局.实例.菜单.activeSelf);
        // After the menu closes, time runs again and hunger drops.
        Assert.True(玩家.GetComponent<饥饿>().饥饿度 < 饥饿度);

        全局.设置失败界面开关(true);
        Assert.True(全局.实例.失败界面.activeSelf);
        全局.设置失败界面开关(false);
        Assert.False(全局.实例.失败界面.activeSelf);

        测试.执行("click 打开菜单", "click 重新开始");
        Assert.Equal(1, Time.timeScale);
        Assert.True(物体("人物选择界面").activeSelf);
        Assert.False(全局.实例.菜单.activeSelf);
        Host.Frame(760);
        // After a restart the panel is showing and no level runs, so no boar appears even after
        // the 750 frames that brought one in the level.
        Assert.DoesNotContain(Host.SceneObjects(), g => g.name.StartsWith("野猪"));
        Assert.Equal(1, 子<Image>(全局.实例.玩家能量条.gameObject, "填充").fillAmount);
        测试.执行("click 打开菜单", "click 回到主菜单");
        Assert.Equal("主菜单", Host.SceneName);
        Assert.Equal(1, Time.timeScale);
    }
}
