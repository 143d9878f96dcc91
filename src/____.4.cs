/*
 * Keeps the current save name in a static field and reads and writes two text files per save under
 * the user profile. The map file holds one line per map, such as "森林：关卡，4". The character file
 * holds lines such as "剑士：等级，1；伤害，5；生命，20；". Each call opens its file with OpenOrCreate, reads it
 * whole and splits on "\n"; writers then truncate and rewrite the entire file. 设置人物属性 only edits
 * lines that already exist, so 添加人物 has to run first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System;

public class 存档数据
{
    public static string? 当前存档名称;
    public static void 读取存档(string 存档名称)
    {
        当前存档名称 = 存档名称;
        // 当前存档名称 is static, so it survives the scene load.
        SceneManager.LoadScene("选择地图");
    }
    public static string 合并字符串(string[] 数组, string 连接字符串)
    {
        // Skips empty entries and appends the separator after each non-empty one except the last
        // index. Example: ["a","","b"] with "," gives "a,b", while ["a","b",""] gives "a,b,"
        // because the last non-empty entry is not at the last index.
        string result = "";
        for (int i = 0; i < 数组.Length; i++)
        {
            if (数组[i] != "")
            {
                if (i == 数组.Length - 1)
                {
                    result += 数组[i];
                }
                else
                {
                    result += 数组[i] + 连接字符串;
                }
            }
        }
        return result;
    }
    public static int 获取地图关卡(string 存档名称, string 地图名称)
    {
        // OpenOrCreate creates an empty file if none exists; the save folder itself must already
        // exist, or the FileStream constructor throws.
        FileStream 地图文件 = new FileStream(System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档名称 + "/地图.txt", FileMode.OpenOrCreate);
        StreamReader 地图文件读取 = new StreamReader(地图文件);
        string[] 地图文本 = 地图文件读取.ReadToEnd().Split("\n");

        地图文件读取.Close();
        地图文件.Close();
        for (int i = 0; i < 地图文本.Length; i++)
        {
            // Any line containing the name followed by "：" matches, including a longer name that
            // ends with it.
            if (地图文本[i].Contains(地图名称 + "："))
            {
                // The +3 skips the three characters of "关卡，", so "森林：关卡，4" parses to 4. A map that
                // is not found returns -1.
                return int.Parse(地图文本[i].Substring(地图文本[i].IndexOf("关卡，") + 3));
            }
        }
        return -1;
    }
    public static void 设置地图关卡(string 存档名称, string 地图名称, int 关卡)
    {
        FileStream 地图文件 = new FileStream(System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档名称 + "/地图.txt", FileMode.OpenOrCreate);
        StreamReader 地图文件读取 = new StreamReader(地图文件);
        string[] 地图文本 = 地图文件读取.ReadToEnd().Split("\n");//读取

        bool 是新的地图 = false;
        for (int i = 0; i < 地图文本.Length; i++)//替换对应地图那行的文本
        {
            if (地图文本[i].Contains(地图名称 + "："))
            {
                // This ends true when an existing line was replaced, and that is what skips the
                // append below.
                是新的地图 = true;
                地图文本[i] = 地图名称 + "：关卡，" + 关卡;
                break;
            }
        }
        // Joining drops empty lines, so an empty or blank file yields "".
        string 新地图文件字符串 = 合并字符串(地图文本, "\n");
        if (!是新的地图)//原来没有对应地图这行
        {
            if (新地图文件字符串 == "")//是第一行
            {
                新地图文件字符串 = 地图名称 + "：关卡，" + 关卡;
            }
            else//不是第一行
            {
                新地图文件字符串 += "\n" + 地图名称 + "：关卡，" + 关卡;
            }
        }
        // The reader is still open on the same stream. Closing the writer flushes it and closes
        // the stream, so the later Close calls do nothing.
        地图文件.Seek(0, SeekOrigin.Begin);//清空文件
        地图文件.SetLength(0);
        StreamWriter 地图文件写入 = new StreamWriter(地图文件);
        地图文件写入.Write(新地图文件字符串);//替换文件文本

        地图文件写入.Close();
        地图文件读取.Close();
        地图文件.Close();
    }
    public static void 添加人物(string 存档名称, string 人物名称) //只有在存档中没人物时会添加，在修改敌人的属性之前一定要加这一句
    {
        FileStream 人物文件 = new FileStream(System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档名称 + "/人物.txt", FileMode.OpenOrCreate);
        StreamReader 人物文件读取 = new StreamReader(人物文件);
        string 人物文件字符串 = 人物文件读取.ReadToEnd();
        string[] 人物文本 = 人物文件字符串.Split("\n");//读取

        bool 原本有该人物 = false;
        for (int i = 0; i < 人物文本.Length; i++)//替换对应人物那行的文本
        {
            if (人物文本[i].Contains(人物名称 + "："))
            {
                原本有该人物 = true;
                break;
            }
        }
        if (!原本有该人物)//是第一次
        {
            GameObject 角色预设体物体 = Resources.Load<GameObject>("角色/" + 人物名称);
            // Default damage and maximum health are read from the prefab at Resources/角色/<name>,
            // and the line ends with "；" like the ones the setters write.
            string 人物 = 人物名称 + "：" + "等级，1" + "；" + "伤害，" + 角色预设体物体.GetComponent<攻击方式>().伤害 + "；" + "生命，" + 角色预设体物体.GetComponent<生命>().最大生命值 + "；";
            if (人物文件字符串 == "")//是第一行
            {
                人物文件字符串 = 人物;
            }
            else//不是第一行
            {
                人物文件字符串 += "\n" + 人物;
            }
        }

        // The file is rewritten even when the character already existed.
        人物文件.Seek(0, SeekOrigin.Begin);//清空文件
        人物文件.SetLength(0);
        StreamWriter 人物文件写入 = new StreamWriter(人物文件);
        人物文件写入.Write(人物文件字符串);//替换文件文本

        人物文件写入.Close();
        人物文件读取.Close();
        人物文件.Close();
    }
    public static void 设置人物属性(string 存档名称, string 人物名称, string 属性名称, string 值)
    {
        FileStream 人物文件 = new FileStream(System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档名称 + "/人物.txt", FileMode.OpenOrCreate);
        StreamReader 人物文件读取 = new StreamReader(人物文件);
        string[] 人物文本 = 人物文件读取.ReadToEnd().Split("\n");//读取

        for (int i = 0; i < 人物文本.Length; i++)
        {
            if (人物文本[i].Contains(人物名称 + "："))
            {
                // Takes the text after the first "："; the trailing "；" leaves a final empty
                // element that 合并字符串 drops before "；" is added back. Example: "等级，1；伤害，5；" splits
                // into ["等级，1","伤害，5",""].
                string[] 属性列表 = 人物文本[i].Substring(人物文本[i].IndexOf("：") + 1).Split("；");
                for (int j = 0; j < 属性列表.Length; j++)
                {
                    // The first attribute whose text contains the name is replaced; if none
                    // matches, the line is rebuilt with its values unchanged.
                    if (属性列表[j].Contains(属性名称))
                    {
                        属性列表[j] = 属性名称 + "，" + 值;
                        break;
                    }
                }
                人物文本[i] = 人物名称 + "：" + 合并字符串(属性列表, "；") + "；";
                break;
            }
        }
        人物文件.Seek(0, SeekOrigin.Begin);//清空文件
        人物文件.SetLength(0);
        StreamWriter 人物文件写入 = new StreamWriter(人物文件);
        人物文件写入.Write(合并字符串(人物文本, "\n"));//替换文件文本

        人物文件写入.Close();
        人物文件读取.Close();
        人物文件.Close();
    }
    public static string 获取人物属性(string 存档名称, string 人物名称, string 属性名称)
    {
        FileStream 人物文件 = new FileStream(System.Environment.GetEnvironmentVariable("USERPROFILE") + "/AppData/Local/勇往直下/存档/" + 存档名称 + "/人物.txt", FileMode.OpenOrCreate);
        StreamReader 人物文件读取 = new StreamReader(人物文件);
        string[] 人物文本 = 人物文件读取.ReadToEnd().Split("\n");//读取
        // The file is only read here, so it is closed before parsing.
        人物文件读取.Close();
        人物文件.Close();

        for (int i = 0; i < 人物文本.Length; i++)
        {
            if (人物文本[i].Contains(人物名称 + "："))
            {
                string[] 属性列表 = 人物文本[i].Substring(人物文本[i].IndexOf("：") + 1).Split("；");
                for (int j = 0; j < 属性列表.Length; j++)
                {
                    if (属性列表[j].Contains(属性名称))
                    {
                        // Returns the text after the first "，", so "伤害，5" gives "5".
                        return 属性列表[j].Substring(属性列表[j].IndexOf("，") + 1);
                    }
                }
                人物文本[i] = 人物名称 + "：" + 合并字符串(属性列表, "；") + "；";
                break;
            }
        }
        // An unknown character or attribute returns "", which makes the int.Parse and float.Parse
        // getters below throw FormatException.
        return "";
    }
    public static void 设置人物等级(string 存档名称, string 人物名称, int 等级)
    {
        设置人物属性(存档名称, 人物名称, "等级", 等级 + "");
    }
    public static void 设置人物伤害(string 存档名称, string 人物名称, float 伤害)
    {
        // Concatenation formats the float with the current culture, which is the same culture
        // float.Parse uses when reading.
        设置人物属性(存档名称, 人物名称, "伤害", 伤害 + "");
    }
    public static void 设置人物生命(string 存档名称, string 人物名称, float 生命)
    {
        设置人物属性(存档名称, 人物名称, "生命", 生命 + "");
    }
    public static int 获取人物等级(string 存档名称, string 人物名称)
    {
        return int.Parse(获取人物属性(存档名称, 人物名称, "等级"));
    }
    public static float 获取人物伤害(string 存档名称, string 人物名称)
    {
        return float.Parse(获取人物属性(存档名称, 人物名称, "伤害"));
    }
    public static float 获取人物生命(string 存档名称, string 人物名称)
    {
        return float.Parse(获取人物属性(存档名称, 人物名称, "生命"));
    }
}
