/*
 * ScriptableObject asset that pairs a 地块 prefab with a serialized dictionary from monster prefab
 * to a float chance.
 */
using UnityEngine;
using AYellowpaper.SerializedCollections;

[CreateAssetMenu(fileName = "地形条" , menuName = "关卡/地形条")]
public class 地形条 : ScriptableObject
{
    public GameObject 地块;
    public SerializedDictionary<GameObject , float> 主要怪物生成概率;
}
