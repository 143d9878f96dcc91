/*
 * Throws a projectile at the first enemy found in a square in front of the thrower. It computes a
 * launch velocity so that a path under 2D gravity arrives at the target's position after a time
 * based on speed. It then gives the spawned projectile its damage, knockback, hit effect, and the
 * wrapped hit and kill events. When no enemy is in range, nothing is thrown.
 */
using System.Collections.Generic;
using UnityEngine;

public class 投掷攻击 : 攻击方式
{
    public GameObject 投掷物;
    public float 速度;
    public override void 攻击效果()
    {
        base.攻击效果();
        //发射物体的初速度 = (被投掷物的位置-(发射位置+重力加速度*1/2*时间平方))/时间
        if (获取射程内敌人().Count > 0)
        {
            // The range query runs a second time here, and the first result of that new query is
            // the target.
            var target = 获取射程内敌人()[0].对象;
            // Flight time is the straight-line distance divided by speed; for example, 10 units at
            // speed 5 gives 2 seconds.
            var 时间 = Vector2.Distance(transform.TransformPoint(发射位置), target.transform.position) / 速度;
            // This comes from p = p0 + v·t + ½·g·t². The multiplication happens first, so the
            // expression is gravity divided by 2, not an integer 1/2. With gravity (0, −9.81) and
            // t = 2, it aims 19.62 units above the target and divides by 2.
            Vector2 初速度方向 = ((Vector2)target.transform.position - ((Vector2)transform.TransformPoint(发射位置) + Physics2D.gravity * 1 / 2 * Mathf.Pow(时间, 2))) / 时间;
            var proj = Instantiate(投掷物, transform.TransformPoint(发射位置), Quaternion.identity);
            proj.GetComponent<抛物线投掷物>().发射方向力度 = 初速度方向;
            proj.GetComponent<投掷物>().发射者 = gameObject;
            proj.GetComponent<投掷物>().伤害 = 获取伤害();
            proj.GetComponent<投掷物>().击退 = 击退;
            proj.GetComponent<投掷物>().击中特效 = 击中特效;
            proj.GetComponent<投掷物>().当攻击命中时 = 战斗.获取攻击命中事件(this);
            proj.GetComponent<投掷物>().当击杀目标时 = 战斗.获取击杀目标事件(this);
        }
    }

    public override List<命中数据> 获取射程内敌人()
    {
        List<命中数据> 命中数据组 = new List<命中数据>();
        // The box is centered half the range along local x, and each side is the range long, so it
        // spans from the thrower out to the range.
        foreach (Collider2D 目标 in Physics2D.OverlapBoxAll(transform.TransformPoint(Vector2.right * 射程 / 2), Vector2.one * 射程, 0))
        {
            if (全局.是敌人(目标.gameObject, gameObject))
            {
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = 目标.gameObject;
                命中数据.命中位置 = 目标.bounds.ClosestPoint(transform.TransformPoint(发射位置));

                命中数据组.Add(命中数据);
            }
        }
        return 命中数据组;
    }
}
