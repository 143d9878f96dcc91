/*
 * Marks an object as water and gives it a GameObject list hidden from the Inspector, which nothing
 * in this class fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class 水域 : MonoBehaviour
{
    [HideInInspector] public List<GameObject> 碰撞组 = new List<GameObject>();
}
