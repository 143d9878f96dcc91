// The start: plays Unity's part. It builds the scenes and prefabs (资源), loads 主菜单, then reads
// commands from standard input and prints a short text view after each one, with the console
// lines (exceptions and Debug.Log*) logged since the last view.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class 程序
{
    static int 已显示日志数;

    /// <summary>
    /// The view, then one line per distinct message logged since the last view: its count and first line.
    /// </summary>
    static void 显示()
    {
        Console.WriteLine(视图.文本());
        foreach (var 组 in Host.Logs.Skip(已显示日志数).GroupBy(日志 => 日志.Split('\n')[0]))
            Console.WriteLine("日志 " + 组.Count() + "× " + 组.Key);
        已显示日志数 = Host.Logs.Count;
    }

    public static int Main(string[] 参数)
    {
        Console.OutputEncoding = Encoding.UTF8;
        资源.准备();
        if (Array.IndexOf(参数, "--handheld") >= 0)
            Host.deviceType = DeviceType.Handheld;
        Host.LoadScene("主菜单");
        Host.Frame(1);
        显示();
        string 行;
        while (!Host.QuitRequested && (行 = Console.ReadLine()) != null)
        {
            行 = 行.Trim();
            if (行 == "" || 行.StartsWith("#"))
                continue;
            Console.WriteLine("> " + 行);
            string 结果 = 命令.执行(行);
            if (结果 != "")
                Console.WriteLine(结果);
            if (Host.QuitRequested)
                break;
            显示();
        }
        Console.WriteLine("结束");
        return 0;
    }
}
