/*
 * Save-list button holding the folder name set by 主菜单 and passing it to 存档数据.读取存档 when triggered.
 */
using UnityEngine;

public class 存档按钮 : MonoBehaviour
{
    [HideInInspector]
    public string 存档名称;

    public void 读取存档()
    {
        存档数据.读取存档(存档名称);
    }
}
