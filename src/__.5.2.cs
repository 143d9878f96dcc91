/*
 * Holds how much hunger a food restores and what fraction of max life it restores.
 */
using UnityEngine;

public class 食物 : MonoBehaviour
{
    public float 饥饿恢复;
    public float 生命恢复百分比;
}
