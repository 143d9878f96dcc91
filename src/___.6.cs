/*
 * On every attack hit, spawns the 地火 prefab at the position recorded for the first hit target.
 */
using UnityEngine;

public class 火焰怪 : MonoBehaviour
{
    private void Start()
    {
        GetComponent<攻击方式>().当攻击命中时.AddListener((自身, 命中目标组) =>
        {
            Instantiate(Resources.Load<GameObject>("地火"), 命中目标组[0].命中位置, Quaternion.identity);
        });
    }
}
