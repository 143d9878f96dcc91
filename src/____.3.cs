/*
 * ScriptableObject asset holding monster prefabs. 获取等级怪物组 returns a new list of those whose 怪物等级
 * component has the requested 等级. Prefabs without that component are skipped, and when none match
 * the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "刷怪列表" , menuName = "刷怪列表")]
public class 刷怪列表 : ScriptableObject
{
    public List<GameObject> 列表;

    public List<GameObject> 获取等级怪物组( int 等级 )
    {
        List<GameObject> 结果 = new List<GameObject>();
        foreach ( GameObject 怪物 in 列表 )
        {
            if(怪物.GetComponent<怪物等级>() && 怪物.GetComponent<怪物等级>().等级 == 等级 )
            {
                结果.Add( 怪物 );
            }
        }
        return 结果;
    }
}
