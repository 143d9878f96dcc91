// Shared start for the tests: a fresh stand-in with the start's scenes and prefabs, and a
// temporary USERPROFILE for the saves. The stand-in is one static host, so tests run one by one.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class 测试
{
    public static string 存档根目录;

    /// <summary>
    /// A fresh host with the start's resources, USERPROFILE at a new temporary folder, a fixed
    /// seed, and the named scene loaded and run for one frame.
    /// </summary>
    public static void 开始(string 场景 = "主菜单", int 种子 = 1)
    {
        string 目录 = Path.Combine(Path.GetTempPath(), "测试用户-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(目录);
        Environment.SetEnvironmentVariable("USERPROFILE", 目录);
        存档根目录 = 目录 + "/AppData/Local/勇往直下/存档";
        资源.准备();
        Host.Seed(种子);
        Host.LoadScene(场景);
        Host.Frame(1);
    }

    public static void 执行(params string[] 命令组)
    {
        foreach (string 行 in 命令组)
            Assert.Equal("", 命令.执行(行));
    }
}

public static class 游戏
{
    /// <summary>
    /// From the main menu: 开始游戏, the character at 下标 chosen on the panel, 开始游戏 again, then
    /// a few frames so the player and the level have started. Returns the player.
    /// </summary>
    public static GameObject 进入(int 下标 = 0, int 种子 = 1)
    {
        测试.开始("主菜单", 种子);
        测试.执行("click 开始游戏", "wait 1");
        for (int i = 0; i < 下标; i++)
            测试.执行("click 选择下一个人物");
        测试.执行("click 开始游戏", "wait 5");
        return 全局.玩家;
    }

    /// <summary>
    /// Removes every monster the level made (objects with an AI), so a test can place its own.
    /// </summary>
    public static void 清除怪物()
    {
        foreach (GameObject 物体 in Host.SceneObjects())
            if (物体.GetComponent<AI>())
                UnityEngine.Object.Destroy(物体);
        Host.Frame(1);
    }

    /// <summary>
    /// A prefab from Resources placed at a point; it starts on the next frame.
    /// </summary>
    public static GameObject 放置(string 路径, float x, float y)
    {
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>(路径), new Vector3(x, y, 0), Quaternion.identity);
    }
}
