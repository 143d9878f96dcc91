/*
 * Defines character traits as a name, a description and two optional callbacks, and keeps every
 * built-in trait in one static table keyed by name. A caller fetches a trait through 获取特点, runs
 * 当开始时 once to install it, and runs update repeatedly when it is set. The traits here install
 * themselves in three ways: adding a damage function to 生命, adding a component that does the work,
 * or adjusting the 移动跳跃 speed modifier from update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public struct 特点
{
    public string 名称;
    public string 描述;
    public UnityAction<GameObject> 当开始时;

    public UnityAction<GameObject> update;

    private 特点(string 描述, UnityAction<GameObject> 当开始时 = null, UnityAction<GameObject> update = null)
    {
        名称 = "";
        this.描述 = 描述;
        this.当开始时 = 当开始时;
        this.update = update;
    }

    /// <summary>
    /// Returns a copy of the table entry with 名称 filled in from the key, because the table itself
    /// stores empty names; an unknown name throws KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public 特点 获取特点(string 名称)
    {
        var temp = 所有特点[名称];
        temp.名称 = 名称;
        return temp;
    }

    private static Dictionary<string, 特点> 所有特点 = new Dictionary<string, 特点>
    {
        ["近战抵抗"] = new 特点("与敌人距离小于1时获得25%防御。", 角色 =>
        {
            角色.GetComponent<生命>()
                .伤害值计算函数组.Add((自身, 攻击者, 原伤害) =>
                {
                    // Runs on every damage calculation. Any enemy collider within radius 1 of the
                    // character cuts the damage to 75%, so 20 becomes 15. Several enemies still
                    // give only one reduction.
                    var 碰撞目标组 = Physics2D.OverlapCircleAll(角色.transform.position, 1);
                    var 允许抵抗 = false;
                    foreach (var 碰撞目标 in 碰撞目标组)
                        if (全局.是敌人(碰撞目标.gameObject, 角色))
                            允许抵抗 = true;

                    if (允许抵抗) return 原伤害 * 0.75f;
                    return 原伤害;
                });
        }),
        ["蓄力一击"] = new 特点("4秒内没有攻击伤害增加200%，攻击后重置伤害。", 角色 => { 角色.AddComponent<蓄力一击>(); }),
        ["草地飞驰"] = new 特点("在草地上移动速度加50%.", 角色 => { 角色.AddComponent<草地飞驰>(); }),
        ["逃生能力"] = new 特点("当生命值低于25%时移动速度加50%.", null, 角色 =>
        {
            // Runs each update; a character without 移动跳跃 is left alone. The else pairs with the
            // inner if, so the 1.5 modifier is set below a quarter of health (20 of 100, for
            // example) and removed when 生命 is missing or health is at or above a quarter.
            if (角色.TryGetComponent<移动跳跃>(out var 移动跳跃))
                if (角色.TryGetComponent<生命>(out var 生命) && 生命.生命值 / 生命.最大生命值 < 0.25f)
                    移动跳跃.移动速度修改器.设置值("逃生能力", 1.5f);
                else
                    移动跳跃.移动速度修改器.移除值("逃生能力");
        })
    };
}
