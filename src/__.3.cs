/*
 * Defines 人物信息, an asset holding a character prefab, name, sprites and description texts, and 修改器,
 * which stores values under string keys in 值组. 修改器 leaves computing its result to whatever
 * delegate is assigned to 获取值.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "人物信息", menuName = "人物信息")]
public class 人物信息 : ScriptableObject
{
    public GameObject 人物;
    public string 名称;
    public Sprite 头像;
    [TextArea]
    public string 特点描述;
    [TextArea]
    public string 人物介绍;
    public Sprite 大图;
}

public class 修改器<T值, T返回值>
{
    public enum 时间叠加模式
    {
        覆盖,
        高覆盖,
        低覆盖,
        增加
    }
    public const float deltaTime = 0.02f;
    public delegate T返回值 获取();
    public 获取 获取值;

    public Dictionary<string, T值> 值组 = new Dictionary<string, T值>();
    public Dictionary<string, float> 计时组 = new Dictionary<string, float>();

    /// <summary>
    /// Inserts or overwrites, so reusing a key replaces its value instead of throwing.
    /// </summary>
    public void 设置值(string 键, T值 值)
    {
        if (值组.ContainsKey(键))
        {
            值组[键] = 值;
        }
        else
        {
            值组.Add(键, 值);
        }
    }

    /// <summary>
    /// Removing a key that is not present does nothing.
    /// </summary>
    public void 移除值(string 键)
    {
        if (值组.ContainsKey(键))
        {
            值组.Remove(键);
        }
    }
}
