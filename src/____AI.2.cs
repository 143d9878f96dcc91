/*
 * Enemy that chases 全局.玩家 within 追踪范围 and patrols otherwise. It attacks whenever 战斗 finds enemies
 * in range.
 */
using UnityEngine;

public class 追踪玩家AI : AI
{
    public float 追踪范围 = 10;

    private 战斗 战斗;
    const float 转头冷却 = 3;
    float 转头冷却剩余时间;

    protected override void Start()
    {
        base.Start();

        战斗 = GetComponent<战斗>();
    }

    protected override void UpdateAI()
    {
        base.UpdateAI();

        if (Vector2.Distance(transform.position, 全局.玩家.transform.position) <= 追踪范围)
        {
            // Re-facing the player is limited to once per 转头冷却 seconds, so the enemy can pass the
            // player before turning back.
            if (转头冷却剩余时间 <= 0)
            {
                转头冷却剩余时间 = 转头冷却;

                移动跳跃.面对(全局.玩家);
            }

            // It walks only while there is ground half a unit ahead, so it halts at ledges instead
            // of dropping off.
            if (全局.在方块上(transform.TransformPoint(Vector2.right * 0.5f)))
            {
                移动跳跃.开始移动();
            }
            else
            {
                移动跳跃.停止移动();
            }
        }
        else
        {
            移动跳跃.开始移动();

            // While patrolling it reverses at ledges, but only when it is standing on ground
            // itself.
            if (移动跳跃.在方块上() && !全局.在方块上(transform.TransformPoint(Vector2.right * 0.5f)))
            {
                移动跳跃.转向();
            }
        }

        if (战斗.获取射程内敌人().Count > 0)
        {
            战斗.攻击();
        }

        // The countdown runs every step, in range or not, and is clamped at 0.
        转头冷却剩余时间 = Mathf.Max(转头冷却剩余时间 - Time.fixedDeltaTime, 0);
    }
}
