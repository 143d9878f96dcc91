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
        string 目录 = Path.Combine(Path.GetTempPath(), "勇往直下测试-" + Guid.NewGuid().ToString("N"));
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
