// The start's commands, one per line of standard input (the tests use the same ones):
//   wait N | press KEY | hold KEY [N] | release KEY | click NAME | point NAME | leave NAME
//   down NAME | up NAME | type NAME [TEXT] | device Desktop|Handheld | seed N
//   spawn PATH DX DY (a resource placed beside the player) | quit
// NAME is a UI object's name or the text it shows.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public static class 命令
{
    public static string 执行(string 行)
    {
        string[] 词 = 行.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string 其余 = 词.Length > 1 ? 行.Substring(行.IndexOf(词[1])) : "";
        switch (词[0])
        {
            case "wait":
                Host.Frame(int.Parse(词[1]));
                return "";
            case "press":
                Host.Press(键(词[1]));
                Host.Frame(1);
                Host.Release(键(词[1]));
                return "";
            case "hold":
                Host.Press(键(词[1]));
                if (词.Length > 2)
                {
                    Host.Frame(int.Parse(词[2]));
                    Host.Release(键(词[1]));
                }
                return "";
            case "release":
                Host.Release(键(词[1]));
                return "";
            case "click":
            case "point":
            case "leave":
            case "down":
            case "up":
            {
                GameObject 物体 = 查找(其余);
                if (!物体)
                    return "没有: " + 其余;
                if (词[0] == "click") Host.Click(物体);
                if (词[0] == "point") Host.PointerEnter(物体);
                if (词[0] == "leave") Host.PointerExit(物体);
                if (词[0] == "down") Host.PointerDown(物体);
                if (词[0] == "up") Host.PointerUp(物体);
                Host.Frame(1);
                return "";
            }
            case "type":
            {
                GameObject 物体 = 查找(词[1]);
                if (!物体)
                    return "没有: " + 词[1];
                Host.Type(物体, 词.Length > 2 ? 其余.Substring(词[1].Length).Trim() : "");
                Host.Frame(1);
                return "";
            }
            case "device":
                Host.deviceType = Enum.Parse<DeviceType>(词[1]);
                return "";
            case "seed":
                Host.Seed(int.Parse(词[1]));
                return "";
            case "spawn":
            {
                GameObject 玩家 = 全局.玩家;
                Vector3 位置 = (玩家 ? 玩家.transform.position : Vector3.zero) + new Vector3(float.Parse(词[2]), float.Parse(词[3]), 0);
                GameObject 物体 = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(词[1]), 位置, Quaternion.identity);
                return "生成 " + 物体.name;
            }
            case "quit":
                Host.QuitRequested = true;
                return "";
            default:
                return "未知命令: " + 词[0];
        }
    }

    static KeyCode 键(string 名称)
    {
        return Enum.Parse<KeyCode>(名称, true);
    }

    /// <summary>
    /// An active scene object by its name (with or without "(Clone)") or by the text it or a child
    /// shows; objects that take clicks or pointers come first.
    /// </summary>
    public static GameObject 查找(string 名称)
    {
        GameObject 找到 = null;
        foreach (GameObject 物体 in Host.SceneObjects())
        {
            if (!物体.activeInHierarchy)
                continue;
            bool 符合 = 物体.name == 名称 || 物体.name == 名称 + "(Clone)";
            if (!符合)
                foreach (TMP_Text 文本 in 物体.GetComponentsInChildren<TMP_Text>())
                    if (文本.text == 名称 && (文本.gameObject == 物体 || 文本.transform.parent == 物体.transform))
                        符合 = true;
            if (!符合)
                continue;
            if (物体.GetComponent<UnityEngine.UI.Button>() || 物体.GetComponents<UnityEngine.EventSystems.IPointerDownHandler>().Length > 0)
                return 物体;
            if (!找到)
                找到 = 物体;
        }
        return 找到;
    }
}
