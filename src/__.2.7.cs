/*
 * Tracks a hunger value from 0 to 100 that starts full and is drained once per second by a
 * coroutine. Every change goes through 设置饥饿度, which clamps the value, raises 当饥饿度变化时 and plays the
 * hunger line when the value drops from above 25 to 25 or below. While hunger sits at zero, each
 * tick removes a tenth of max life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class 饥饿 : MonoBehaviour
{
    public const float 最大饥饿度 = 100;

    public float 每分钟饥饿消耗 = 25f;

    public UnityEvent<GameObject> 当饥饿度变化时 = new UnityEvent<GameObject>();

    public float 饥饿度 { get; private set; }
    private 生命 生命;
    private 台词 台词;


    public void 设置饥饿度(float 值)
    {
        float 原值 = 饥饿度;
        饥饿度 = Mathf.Clamp(值, 0, 最大饥饿度);
        if (原值 != 饥饿度)
            当饥饿度变化时.Invoke(gameObject);
        if (台词 && 原值 > 25 && 饥饿度 <= 25)
            台词.触发台词(台词.触发时机.饥饿);
    }


    public void 消耗饥饿度(float 消耗量)
    {
        设置饥饿度(饥饿度 - 消耗量);
    }


    public void 恢复饥饿度(float 恢复量)
    {
        设置饥饿度(饥饿度 + 恢复量);
    }


    void Start()
    {
        生命 = GetComponent<生命>();
        台词 = GetComponent<台词>();
        设置饥饿度(最大饥饿度);
        StartCoroutine(饥饿度自消耗());
    }


    private IEnumerator 饥饿度自消耗()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // The default 25 per minute is about 0.42 per second, so a full bar empties in 240 s.
            消耗饥饿度(每分钟饥饿消耗 / 60);
            if (饥饿度 <= 0)
                生命.设置生命值(生命.生命值 - 生命.最大生命值 * 0.1f);
        }
    }
}
