using UnityEngine;

public class 近战攻击 : 攻击方式
{
    public override void 攻击效果()
    {
        base.攻击效果();
        // Unlike 闪电攻击, damage is applied at once to every valid target in range.
        全局.触发攻击效果(gameObject, 获取射程内可攻击目标(), 获取伤害(), 击退, 击中特效, 战斗.获取攻击命中事件(this), 战斗.获取击杀目标事件(this));
    }
}
