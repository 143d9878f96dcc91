// Registers everything the start builds: the prefabs and assets under their Resources paths, and
// the three scenes by name.
using UnityEngine;

public static class 资源
{
    /// <summary>
    /// Wipes the stand-in and the game's static state, then registers the resources and scenes.
    /// </summary>
    public static void 准备()
    {
        Host.Reset();
        全局.所有方块.Clear();
        玩家输入.电脑输入.Clear();
        玩家输入.手机输入.Clear();
        存档数据.当前存档名称 = null;
        界面资源.注册();
        特效资源.注册();
        方块资源.注册();
        怪物资源.注册();
        角色资源.注册();
        Host.AddScene("主菜单", 场景.主菜单);
        Host.AddScene("选择地图", 场景.选择地图);
        Host.AddScene("游玩场景", 场景.游玩场景);
    }
}
