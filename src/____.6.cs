/*
 * Holds two static tables of input flags, one for each source. The setters fill them, adding
 * missing keys as they go, so no key needs registering beforehand. 获取输入 reports true when either
 * source has the flag set, and a type that was never set counts as false.
 */
using System.Collections.Generic;
using UnityEngine;

public class 玩家输入 : MonoBehaviour
{
    public static Dictionary<输入类型, bool> 电脑输入 = new Dictionary<输入类型, bool>();
    public static Dictionary<输入类型, bool> 手机输入 = new Dictionary<输入类型, bool>();

    public static void 设置电脑输入(输入类型 类型, bool 输入)
    {
        if (电脑输入.ContainsKey(类型))
            电脑输入[类型] = 输入;
        else
            电脑输入.Add(类型, 输入);
    }

    public static void 设置手机输入(输入类型 类型, bool 输入)
    {
        if (手机输入.ContainsKey(类型))
            手机输入[类型] = 输入;
        else
            手机输入.Add(类型, 输入);
    }

    public static bool 获取输入(输入类型 类型)
    {
        return (电脑输入.ContainsKey(类型) && 电脑输入[类型])
               || 手机输入.ContainsKey(类型) && 手机输入[类型];
    }

    private void Start()
    {
        // Keeps this object alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
}
