/*
 * Spawns the 食物/猪肉 prefab where the object is when 生命.当死亡时 fires.
 */
using SL.Wait;
using UnityEngine;
using static SL.Wait.Wait;

public class 野猪 : MonoBehaviour
{
    void Start()
    {
        GetComponent<生命>().当死亡时.AddListener((自身) =>
        {
            Instantiate(Resources.Load<GameObject>("食物/猪肉"), 自身.transform.position, Quaternion.identity);
        });
    }
}
