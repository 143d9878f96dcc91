/*
 * ScriptableObject asset, creatable from the asset menu, holding a 名称, a 贴图 and a list of extra
 * monster prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "地图" , menuName = "地图")]
public class 地图 : ScriptableObject
{
    public string 名称;
    public Sprite 贴图;
    public List<GameObject> 多出怪物;
}
