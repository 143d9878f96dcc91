/*
 * Fires a projectile from the firing position along the world-space firing direction. It sets the
 * projectile's range, pierce count, speed, damage, knockback, hit effect, and the wrapped hit and
 * kill events.
 */
using UnityEngine;

public class 直射攻击 : 攻击方式
{
    public GameObject 投掷物;
    public float 速度;
    public int 穿透个数 = 1;
    public override void 攻击效果()
    {
        base.攻击效果();
        // Atan2 turns the world direction into a z rotation in degrees, so a direction of (0, 1)
        // spawns the projectile rotated 90°.
        var proj = Instantiate(投掷物, transform.TransformPoint(发射位置), Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(transform.TransformDirection(发射方向).y, transform.TransformDirection(发射方向).x) * Mathf.Rad2Deg)));
        proj.GetComponent<直线投掷物>().射程 = 射程;
        proj.GetComponent<直线投掷物>().穿透个数 = 穿透个数;
        proj.GetComponent<投掷物>().速度 = 速度;
        proj.GetComponent<投掷物>().发射者 = gameObject;
        proj.GetComponent<投掷物>().伤害 = 获取伤害();
        proj.GetComponent<投掷物>().击退 = 击退;
        proj.GetComponent<投掷物>().击中特效 = 击中特效;
        proj.GetComponent<投掷物>().当攻击命中时 = 战斗.获取攻击命中事件(this);
        proj.GetComponent<投掷物>().当击杀目标时 = 战斗.获取击杀目标事件(this);
    }
}
