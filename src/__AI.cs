/*
 * Neutral enemy that patrols until it is hit, then locks onto the attacker reported through
 * 受击.当受击时. While 生命值 is at least half of 最大生命值, it walks toward the target and attacks when the
 * first 攻击方式 can hit it. Below half, it calls the inherited 逃跑 instead.
 */
using UnityEngine;

public class 中立AI : AI
{
    public GameObject 仇恨目标;

    private 战斗 战斗;
    private 生命 生命;

    protected override void Start()
    {
        base.Start();

        战斗 = GetComponent<战斗>();
        生命 = GetComponent<生命>();
        GetComponent<受击>().当受击时.AddListener((自身, 其他参数) =>
        {
            // Only the first attacker is kept; later hits don't retarget while 仇恨目标 is set.
            if (其他参数.ContainsKey("攻击者") && !仇恨目标)
            {
                仇恨目标 = (GameObject)其他参数["攻击者"];
            }
        });
    }

    protected override void UpdateAI()
    {
        base.UpdateAI();

        if (仇恨目标)
        {
            if (生命.生命值 >= 生命.最大生命值 * 0.5f)
            {
                移动跳跃.面对(仇恨目标);

                // It advances only while standing on a 方块, so it stops while airborne.
                if (移动跳跃.在方块上())
                {
                    移动跳跃.开始移动();
                }
                else
                {
                    移动跳跃.停止移动();
                }

                if (命中数据.包含(战斗.攻击方式组[0].获取射程内可攻击目标(), 仇恨目标))
                {
                    战斗.攻击();
                }
            }
            else
            {
                逃跑(仇恨目标);
            }
        }
        else
        {
            移动跳跃.开始移动();

            bool 前方无方块 = true;
            // Probes 0.1 down from half a unit ahead, and any collider other than itself counts as
            // ground; without ground there, a grounded enemy turns around at the edge.
            foreach (var 方块 in Physics2D.RaycastAll(transform.TransformPoint(0.5f, 0, 0), Vector2.down, 0.1f))
            {
                if (方块.transform.gameObject != gameObject)
                {
                    前方无方块 = false;
                }
            }
            if (移动跳跃.在方块上() & 前方无方块)
            {
                移动跳跃.转向();
            }
        }
    }
}
