// Issue 5: player control, movement, jumping and falling, from the start with a chosen character.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks player control end to end: keyboard and on-screen button input, walking, turning,
/// jumping, water, ground checks, replaceable move and jump handlers, fall damage and the void.
/// Every test except the handheld one starts through 进入, which stores the player in the static
/// field that the property readers use. Distances assume 0.02 s per frame, so holding a key n
/// frames moves about speed * n * 0.02, within the tolerance of 约等.
/// </summary>
public class 移动测试
{
    static GameObject 玩家;
    static 移动跳跃 移动 => 玩家.GetComponent<移动跳跃>();
    static float X => 玩家.transform.position.x;
    static float 转角 => 玩家.transform.eulerAngles.y;
    static string 状态 => 移动.状态图.当前状态.名称;

    static void 约等(float 期望, float 实际, float 差 = 0.15f) => Assert.InRange(实际, 期望 - 差, 期望 + 差);

    static void 进入(int 下标 = 0)
    {
        // Starts the character at 下标 and clears monsters, so nothing blocks or pushes the player.
        玩家 = 游戏.进入(下标, 1);
        游戏.清除怪物();
    }

    [Fact]
    public void 桌面按键移动转向并生成野猪()
    {
        进入();
        测试.执行("hold D 50");
        // 50 frames make one second, so x should be about one second of travel.
        约等(移动.获取移动速度(), X);
        Assert.Equal(0, 转角);
        Assert.Equal("移动", 状态);
        Assert.True(玩家.GetComponent<Animation>().IsPlaying("移动"));
        测试.执行("release D", "wait 2");
        Assert.Equal("idle", 状态);
        float x = X;
        测试.执行("hold A 25", "release A", "wait 1");
        Assert.Equal(180, 转角, 1);
        约等(x - 移动.获取移动速度() / 2, X);
        测试.执行("press K");
        GameObject 野猪 = Host.SceneObjects().Single(g => g.name == "野猪(Clone)");
        Assert.Equal(X, 野猪.transform.position.x, 1);
    }

    [Fact]
    public void 跳跃两段且忙碌时不跳不转向()
    {
        进入();
        Rigidbody2D 刚体 = 玩家.GetComponent<Rigidbody2D>();
        // Launch speed sqrt(2 g h) rises exactly to the jump height.
        float 起跳 = Mathf.Sqrt(2 * 9.81f * 移动.跳跃高度);
        测试.执行("press W");
        Assert.Equal(起跳, 刚体.velocity.y, 2);
        测试.执行("wait 3", "hold W 10", "release W");
        // Holding W in the air does not launch again; the expected value removes 9 frames of
        // gravity at 9.81 * 0.02 each.
        Assert.Equal(起跳 - 9 * 9.81f * 0.02f, 刚体.velocity.y, 2);
        测试.执行("press W");
        Assert.True(刚体.velocity.y < 起跳 - 1);
        测试.执行("wait 80");
        Assert.Equal(0.25f, 玩家.transform.position.y, 2);
        Assert.True(移动.在地面上());

        // During an attack, jump and turn input are ignored, and so is a direct 转向 call.
        测试.执行("press J");
        Assert.StartsWith("攻击", 状态);
        测试.执行("press W", "hold A 3", "release A");
        Assert.Equal(0, 刚体.velocity.y, 2);
        Assert.Equal(0, 转角);
        移动.转向(朝向.左);
        Assert.Equal(0, 转角);
    }

    [Fact]
    public void 手机按钮按下到抬起期间输入_攻击中也按方向移动()
    {
        测试.开始("主菜单", 1);
        // Handheld mode shows on-screen buttons, and a button counts as held from down to up.
        测试.执行("device Handheld", "click 开始游戏", "wait 1", "click 开始游戏", "wait 5");
        玩家 = 全局.玩家;
        游戏.清除怪物();
        GameObject 玩家输入物体 = Host.SceneObjects().Find(g => g.name == "玩家输入");
        Assert.True(Host.SceneObjects().Find(g => g.name == "手机按钮").activeSelf);
        测试.执行("down 向右移动", "wait 25", "up 向右移动", "wait 1");
        约等(移动.获取移动速度() / 2, X);
        float x = X;
        // Moving left right after pressing attack still moves the player.
        测试.执行("down 攻击", "up 攻击", "down 向左移动", "wait 8", "up 向左移动", "wait 30");
        Assert.True(X < x - 0.2f);
        测试.执行("down 向左移动", "wait 5", "up 向左移动");
        Assert.Equal(180, 转角, 1);
        Assert.True(X < 移动.获取移动速度() / 2 - 0.2f);
        测试.执行("down 跳跃", "up 跳跃");
        Assert.True(玩家.GetComponent<Rigidbody2D>().velocity.y > 4);
        测试.执行("click 打开菜单", "click 重新开始");
        // Restarting from the menu must leave the 玩家输入 object alive.
        Assert.True(玩家输入物体);
    }

    [Fact]
    public void 移动规则速度水域地面朝向与替换函数()
    {
        进入();
        float 速度 = 移动.移动速度;
        Assert.Equal(速度, 移动.获取移动速度());
        移动.移动速度修改器.设置值("测试", 2);
        Assert.Equal(速度 * 2, 移动.获取移动速度());
        移动.移动速度修改器.移除值("测试");

        // Water halves speed and puts out a burn of 30.
        玩家.GetComponent<燃烧>().燃烧值 = 30;
        游戏.放置("方块/水块", 0, 1);
        测试.执行("wait 2");
        Assert.Equal(速度 / 2, 移动.获取移动速度());
        Assert.Equal(0, 玩家.GetComponent<燃烧>().燃烧值);
        测试.执行("hold D 11", "release D");
        // The expected travel is 0.2 s at half speed.
        约等(速度 / 2 * 0.2f, X, 0.05f);
        玩家.transform.position = new Vector3(3, 0.25f, 0);
        测试.执行("wait 2");
        Assert.Equal(速度, 移动.获取移动速度());

        Assert.True(移动.在地面上() && 移动.在方块上());
        玩家.transform.position = new Vector3(3, 5.25f, 0);
        Assert.False(移动.在地面上() || 移动.在方块上());
        // A trigger collider does not count as ground. A solid one does, but it is not a block, so
        // 在方块上 stays false.
        BoxCollider2D 台 = new GameObject("台").AddComponent<BoxCollider2D>();
        台.transform.position = new Vector3(3, 5, 0);
        台.isTrigger = true;
        Assert.False(移动.在地面上());
        台.isTrigger = false;
        Assert.True(移动.在地面上());
        Assert.False(移动.在方块上());
        玩家.transform.position = new Vector3(3, 0.25f, 0);

        台.transform.position = new Vector3(5, 0, 0);
        // Facing is chosen by the target's x relative to the player at 3: the target at 5 lies to
        // the right and the one at 0 lies to the left.
        移动.背对(台.gameObject);
        Assert.Equal(180, 转角, 1);
        移动.面对(台.gameObject);
        Assert.Equal(0, 转角);
        台.transform.position = Vector3.zero;
        移动.面对(台.gameObject);
        Assert.Equal(180, 转角, 1);

        int 移动次数 = 0, 跳跃次数 = 0;
        // Replacement handlers take over from the built-in move and jump: they are called, but x
        // stays 3 and vertical velocity stays 0.
        移动.移动函数 = _ => 移动次数++;
        移动.跳跃函数 = _ => 跳跃次数++;
        测试.执行("hold D 10", "release D", "press W");
        Assert.Equal(3, X);
        Assert.True(移动次数 >= 9);
        Assert.Equal(1, 跳跃次数);
        Assert.Equal(0, 玩家.GetComponent<Rigidbody2D>().velocity.y);
    }

    [Fact]
    public void 摔落伤害与虚空死亡()
    {
        进入();
        生命 生命 = 玩家.GetComponent<生命>();
        // A fall of 8 units costs about half of max health, while the later 3.5 unit fall costs
        // nothing.
        玩家.transform.position = new Vector3(0, 8.25f, 0);
        测试.执行("wait 80");
        Assert.Equal(0.25f, 玩家.transform.position.y, 2);
        约等(生命.最大生命值 * 0.5f, 生命.生命值, 生命.最大生命值 * 0.03f);
        float 剩余 = 生命.生命值;
        玩家.transform.position = new Vector3(0, 3.75f, 0);
        测试.执行("wait 60");
        Assert.Equal(剩余, 生命.生命值);

        // Below the level the player dies within 40 frames, and the failure screen shows within 30
        // more.
        玩家.transform.position = new Vector3(30, -99, 0);
        测试.执行("wait 40");
        Assert.True(生命.已死亡);
        测试.执行("wait 30");
        Assert.True(全局.实例.失败界面.activeSelf);
    }
}
