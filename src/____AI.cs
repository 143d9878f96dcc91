/*
 * Walks continuously and turns around when grounded with no ground half a unit ahead. It attacks
 * whenever 战斗 finds enemies in range.
 */
using UnityEngine;

public class 来回走动AI : AI
{
    private 战斗 战斗;

    protected override void Start()
    {
        base.Start();

        战斗 = GetComponent<战斗>();
    }

    protected override void UpdateAI()
    {
        base.UpdateAI();

        移动跳跃.开始移动();

        if (移动跳跃.在方块上() && !全局.在方块上(transform.TransformPoint(Vector2.right * 0.5f)))
        {
            移动跳跃.转向();
        }

        if (战斗.获取射程内敌人().Count > 0)
        {
            战斗.攻击();
        }
    }
}
