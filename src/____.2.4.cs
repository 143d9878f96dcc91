using System.Collections.Generic;
using UnityEngine;

public class 草地飞驰 : MonoBehaviour
{
    private 移动跳跃 移动跳跃;
    private readonly List<GameObject> 碰撞组 = new List<GameObject>();

    /// <summary>
    /// Grass triggers are counted on entry and removed on exit. Entries are keyed by GameObject,
    /// so duplicates are possible.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<方块>())
            if (collision.gameObject.name.Contains("草"))
                碰撞组.Add(collision.gameObject);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        碰撞组.Remove(collision.gameObject);
    }

    private void Start()
    {
        移动跳跃 = GetComponent<移动跳跃>();
    }

    private void FixedUpdate()
    {
        // ×1.5 speed while at least one grass block is recorded.
        if (碰撞组.Count > 0)
            移动跳跃.移动速度修改器.设置值("草地飞驰", 1.5f);
        else
            移动跳跃.移动速度修改器.移除值("草地飞驰");
    }
}
