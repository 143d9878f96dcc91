/*
 * Finds enemies around the muzzle point and, after a 0.25 s delay, spawns a 闪电 aimed at the first
 * one found.
 */
using System.Collections.Generic;
using UnityEngine;
using SL.Wait;

public class 闪电攻击 : 攻击方式
{
    public GameObject 闪电;


    public override List<命中数据> 获取射程内敌人()
    {
        // Range is measured from 发射位置 in this object's local space, and each hit point is the
        // point on the enemy's bounds nearest the muzzle.
        Collider2D[] 射程内 = Physics2D.OverlapCircleAll(transform.TransformPoint(发射位置), 射程);
        List<命中数据> 返回值 = new List<命中数据>();
        foreach (Collider2D 碰撞体 in 射程内)
            if (全局.是敌人(碰撞体.gameObject, gameObject))
            {
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = 碰撞体.gameObject;
                命中数据.命中位置 = 碰撞体.bounds.ClosestPoint(transform.TransformPoint(发射位置));
                返回值.Add(命中数据);
            }
        return 返回值;
    }


    public override void 攻击效果()
    {
        Vector3 目标位置;
        base.攻击效果();
        if (获取射程内敌人().Count > 0)
        {
            GameObject 目标 = 获取射程内敌人()[0].对象;
            // The target position is captured now, but the muzzle position is read again when the
            // delay ends, so the bolt aims from the new muzzle toward where the target was.
            目标位置 = 目标.transform.position;
            Wait.Seconds(0.25f, () =>
            {
                // All fields are assigned in the same call as Instantiate, before 闪电.Start runs
                // and reads them. Setting 最大长度 to 射程 limits the raycast to the attack range.
                GameObject 本次闪电 = Instantiate(闪电);
                本次闪电.GetComponent<LineRenderer>().SetPosition(0, transform.TransformPoint(发射位置));
                本次闪电.GetComponent<闪电>().方向 = (Vector2)(目标位置 - transform.TransformPoint(发射位置)).normalized;
                本次闪电.GetComponent<闪电>().最大长度 = 射程;
                本次闪电.GetComponent<闪电>().发射者 = gameObject;
                本次闪电.GetComponent<闪电>().发射位置 = 发射位置;
                本次闪电.GetComponent<闪电>().伤害 = 获取伤害();
                本次闪电.GetComponent<闪电>().击退 = 击退;
                本次闪电.GetComponent<闪电>().击中特效 = 击中特效;
                本次闪电.GetComponent<闪电>().当攻击命中时 = 战斗.获取攻击命中事件(this);
                本次闪电.GetComponent<闪电>().当击杀目标时 = 战斗.获取击杀目标事件(this);
            })
            .Start();
        }
    }
}
