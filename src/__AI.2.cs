/*
 * Hovering enemy that shuttles between 最小高度 and 最大高度 above the 方块 found beneath it, and faces
 * 全局.玩家 every step. Start seeds the first leg upward. Each UpdateAI step swaps the leg's endpoints
 * once the enemy is within 0.1 of the target point, then moves toward that point, slowing near
 * either end. It attacks whenever 战斗 reports enemies in range.
 */
using DG.Tweening;
using UnityEngine;

public class 浮动AI : AI
{
    const float 减速距离比例 = 0.25f;

    public float 最小高度;
    public float 最大高度;

    Tweener 浮动tween;
    float 起始高度;
    float 目标高度;

    private 战斗 战斗;

    /// <summary>
    /// Casts downward from half a unit above the enemy and returns the first hit whose collider has
    /// a 方块 component, raised by 高度; with no such hit it returns Vector2.zero.
    /// </summary>
    public Vector2 获取高度点(float 高度)
    {
        foreach (var 碰撞 in Physics2D.RaycastAll(transform.position + Vector3.up * 0.5f, Vector2.down))
        {
            if (碰撞.collider.GetComponent<方块>())
            {
                return 碰撞.point + Vector2.up * 高度;
            }
        }
        return Vector2.zero;
    }

    protected override void Start()
    {
        base.Start();

        战斗 = GetComponent<战斗>();
        起始高度 = 最小高度;
        目标高度 = 最大高度;
    }

    protected override void UpdateAI()
    {
        base.UpdateAI();

        移动跳跃.面对(全局.玩家);

        if (Vector2.Distance(获取高度点(目标高度), transform.position) < 0.1f)
        {
            // Comparing against 最小高度 tells which leg just finished, so the start and target swap.
            if (Mathf.Abs(目标高度 - 最小高度) < 0.05f)
            {
                目标高度 = 最大高度;
                起始高度 = 最小高度;
            }
            else
            {
                目标高度 = 最小高度;
                起始高度 = 最大高度;
            }
        }

        // Example: with heights 1 and 3 the slow zone is 2*0.25 = 0.5. At 0.2 from the start,
        // 0.2/0.5+0.1 = 0.5, and the far target term caps at 1, so speed is halved. Speed ranges
        // from 0.1 at an endpoint to full from 0.45 away.
        float 距离影响 = 

        Mathf.Min(
            Mathf.Min(
                Vector2.Distance(获取高度点(起始高度), transform.position) / (Mathf.Abs(最大高度 - 最小高度) * 减速距离比例) + 0.1f,
                1),
            Mathf.Min(
                Vector2.Distance(获取高度点(目标高度), transform.position) / (Mathf.Abs(最大高度 - 最小高度) * 减速距离比例) + 0.1f,
                1)
            );

        transform.Translate((获取高度点(目标高度) - (Vector2)transform.position).normalized * 移动跳跃.获取移动速度() * 距离影响 * Time.fixedDeltaTime);

        if (战斗.获取射程内敌人().Count > 0)
        {
            战斗.攻击();
        }
    }
}
