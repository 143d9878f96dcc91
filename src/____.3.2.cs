/*
 * Triples damage (+200%) once no attack has happened for 4 seconds. Every attack restarts the
 * countdown, and the bonus is removed on the next physics step.
 */
using UnityEngine;

public class 蓄力一击 : MonoBehaviour
{
    private const float 冷却 = 4f;
    public float 冷却剩余时间;
    private 战斗 战斗;

    private void Start()
    {
        战斗 = GetComponent<战斗>();
        战斗.当攻击时.AddListener(自身 => { 冷却剩余时间 = 冷却; });
    }

    private void FixedUpdate()
    {
        // Counts down by the physics step and clamps at 0; because the timer starts at 0, the
        // first attack is already charged.
        冷却剩余时间 = Mathf.Max(冷却剩余时间 - Time.fixedDeltaTime, 0);

        if (冷却剩余时间 <= 0)
            战斗.伤害修改器.设置值("蓄力一击", 3f);
        else
            战斗.伤害修改器.移除值("蓄力一击");
    }
}
