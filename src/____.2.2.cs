/*
 * Record of one hit: the object, the collider touched and the hit point. 包含 scans the list
 * linearly, matching on 对象, and returns false for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
public struct 命中数据
{
    public GameObject 对象;
    public Collider2D 碰撞体;
    public Vector2 命中位置;

    public static bool 包含( List<命中数据> 命中数据组 , GameObject 对象 )
    {
        foreach(命中数据 数据 in 命中数据组 )
        {
            if ( 数据.对象 == 对象 ) { return true; }
        }
        return false;
    }
}
