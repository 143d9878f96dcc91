/*
 * Main menu actions: loading the play scene, quitting, creating saves and listing them. Each save
 * is a folder under 勇往直下/存档 in the local app data of the user found through USERPROFILE. Update
 * calls 刷新显示存档 every frame, and the list is rebuilt only when the folder count differs from the
 * number of child buttons.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 主菜单 : MonoBehaviour
{
    public TMP_InputField 创建存档名称输入框;

    public Transform 存档显示区域;

    public void 开始游戏()
    {
        SceneManager.LoadScene("游玩场景");
    }

    public void 退出游戏()
    {
        Application.Quit();
    }

    public void 创建存档()
    {
        string 存档名称 = 创建存档名称输入框.text;
        // An empty name falls back to 新的游戏, so the path never ends at the bare 存档 folder.
        if (存档名称 == "")
        {
            存档名称 = "新的游戏";
        }
        // A save with an existing name is left as is. Otherwise its folder and empty 地图.txt and
        // 人物.txt files are created, with both streams closed at once so the files are not held
        // open.
        if (!Directory.Exists($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档/{存档名称}"))
        {
            Directory.CreateDirectory($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档/{存档名称}");
            var 文件 = new FileStream($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档/{存档名称}/地图.txt", FileMode.OpenOrCreate);
            var 人物文件 = new FileStream($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档/{存档名称}/人物.txt", FileMode.OpenOrCreate);
            文件.Close();
            人物文件.Close();

            // Records the new save's starting state through 存档数据, with an empty string and 1.
            存档数据.设置地图关卡(存档名称, "", 1);
        }
    }

    public void 刷新显示存档()
    {
        if (!File.Exists($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档"))
        {
            Directory.CreateDirectory($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档");
        }

        string[] 所有存档 = Directory.GetDirectories($"{System.Environment.GetEnvironmentVariable("USERPROFILE")}/AppData/Local/勇往直下/存档");
        int 存档数量 = 所有存档.Length;
        int 现有存档数量 = 存档显示区域.childCount;

        // Comparing counts avoids rebuilding the buttons every frame; when the counts differ, all
        // buttons are destroyed and recreated.
        if (存档数量 != 现有存档数量)
        {
            for (int 下标 = 存档显示区域.childCount - 1; 下标 >= 0; 下标--)
            {
                Destroy(存档显示区域.GetChild(下标).gameObject);
            }

            foreach (string 存档 in 所有存档)
            {
                var 实例 = Instantiate(Resources.Load<GameObject>("UI/存档"), 存档显示区域);
                // Each button gets the folder's last path segment, which 存档按钮 later passes to
                // 存档数据.读取存档; the same text appears in its 名称 child.
                实例.GetComponent<存档按钮>().存档名称 = Path.GetFileName(存档);
                实例.transform.Find("名称").GetComponent<TMP_Text>().text = 实例.GetComponent<存档按钮>().存档名称;
            }
        }
    }

    private void Update()
    {
        刷新显示存档();
    }
}
