using UnityEngine;
using Xunit;

public class 冒烟测试
{
    [Fact]
    public void 进入游戏后玩家站在第一条地上()
    {
        GameObject 玩家 = 游戏.进入();
        Assert.NotNull(玩家);
        Host.Frame(50);
        Assert.Equal(0.25f, 玩家.transform.position.y, 2);
    }
}
