/*
 * Runs a dash attack as the 状态图 state "攻击-剑击", and a blast when the object dies. FixedUpdate
 * counts a cooldown down and, on reaching zero, resets it to 10 and switches to that state. The
 * state's callbacks play the animation and move the object to layer "不碰撞生物". On leaving, they
 * clear the hit list and restore layer "怪物". While 冲刺中 is true, the third callback moves forward,
 * hits each non-teammate once, and stops the dash when no 方块 lies under the front edge. The 当死亡时
 * listener spawns an effect and hits non-teammates within radius 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class 机器人 : MonoBehaviour
{
    public float 冲刺伤害;
    public float 死亡爆炸伤害;
    public float 死亡爆炸击退;
    
    /// <summary>
    /// Objects already hit in the current dash state; the end callback clears this list, so each
    /// object can be hit once per entry into the state.
    /// </summary>
    private List<GameObject> 技能已攻击对象组 = new List<GameObject>();
    private bool 冲刺中;
    /// <summary>
    /// Starts at 0, so the first FixedUpdate already enters the dash state.
    /// </summary>
    private float 冲刺冷却剩余时间;

    public void 开始冲刺()
    {
        冲刺中 = true;
    }

    public void 停止冲刺()
    {
        冲刺中 = false;
    }

    public void 结束冲刺状态()
    {
        // The switch to "idle" only happens while the dash state is current, so a call made from
        // any other state changes nothing.
        if(GetComponent<状态图>().当前状态.名称 == "攻击-剑击")
        {
            GetComponent<状态图>().切换状态("idle");
        }
    }

    void Start()
    {
        // 添加新的状态
        GetComponent<状态图>().添加状态(new 状态(
            "攻击-剑击",
            new 状态标签[] { 状态标签.忙碌, 状态标签.攻击},
            (GameObject 自身) =>
            {
                // start
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("攻击-剑击");
                gameObject.layer = LayerMask.NameToLayer("不碰撞生物");
            },
            (GameObject 自身) =>
            {
                // end
                技能已攻击对象组.Clear();
                gameObject.layer = LayerMask.NameToLayer("怪物");
            },
            (GameObject 自身) =>
            {
                // update
                if (冲刺中)
                {
                    // 移动
                    float 速度 = 20;
                    // Moves 20 units per second along local right, applied as 20 × fixedDeltaTime
                    // per call, e.g. 0.4 units with a 0.02 step.
                    transform.Translate(Vector2.right * 速度 * Time.fixedDeltaTime, Space.Self);

                    // 碰撞判定
                    Collider2D[] 经过的碰撞体组 = Physics2D.OverlapBoxAll(transform.TransformPoint(new Vector2(0.75f, 1.15f)), new Vector2(1.5f, 2.2f), 0);
                    List<命中数据> 攻击目标组 = new List<命中数据>();
                    foreach(var 碰撞体 in 经过的碰撞体组)
                    {
                        // An object is skipped if any of its colliders was already recorded, so an
                        // object with several colliders takes one hit per dash state.
                        if (技能已攻击对象组.Contains(碰撞体.gameObject) == false && 全局.是队友(gameObject, 碰撞体.gameObject) == false)
                        {
                            技能已攻击对象组.Add(碰撞体.gameObject);
                            攻击目标组.Add(new 命中数据()
                            {
                                对象 = 碰撞体.gameObject,
                                命中位置 = (Vector2)碰撞体.bounds.ClosestPoint(transform.TransformPoint(new Vector2(0.5f, 0.8f))),
                                碰撞体 = 碰撞体
                            });
                        }
                    }
                    // This is called on every update, including when 攻击目标组 is empty.
                    全局.触发攻击效果(
                        gameObject,
                        攻击目标组,
                        冲刺伤害,
                        0,
                        null,
                        GetComponent<战斗>().当攻击命中时);

                    // 停顿判定
                    bool 会停顿 = true;
                    // A 0.1-long ray points down from local (0.75, 0). If no hit carries a 方块, the
                    // dash stops at a ledge. Only 冲刺中 is cleared; the state itself stays current.
                    RaycastHit2D[] 经过的碰撞体 = Physics2D.RaycastAll(
                        transform.TransformPoint(new Vector2(0.75f, 0)),
                        Vector2.down,
                        0.1f);
                    foreach (var 碰撞体 in 经过的碰撞体)
                    {
                        if (碰撞体.transform.GetComponent<方块>())
                        {
                            会停顿 = false;
                        }
                    }

                    if (会停顿)
                    {
                        停止冲刺();
                    }
                }
            }
            ));

        GetComponent<生命>().当死亡时.AddListener((GameObject 自身) =>
        {
            // 创建爆炸
            Destroy(Instantiate(Resources.Load<GameObject>("机器人死亡爆炸特效"), transform.position, Quaternion.identity), 2);

            // 爆炸
            Collider2D[] 碰撞体组 = Physics2D.OverlapCircleAll(transform.position, 2);
            List<命中数据> 命中目标组 = new List<命中数据>();
            // Hit targets are not deduplicated, so each overlapping non-teammate collider adds its
            // own entry.
            foreach (Collider2D 碰撞体 in 碰撞体组)
            {
                if (全局.是队友(gameObject, 碰撞体.gameObject) == false)
                {
                    命中目标组.Add(new 命中数据()
                    {
                        对象 = 碰撞体.gameObject,
                        命中位置 = (Vector2)碰撞体.bounds.ClosestPoint(transform.TransformPoint(new Vector2(0.5f, 0.8f))),
                        碰撞体 = 碰撞体
                    });
                    // With 死亡爆炸击退 = 10 and a target straight to the right, the vector is (5, 0) +
                    // (0, 5) = (5, 5).
                    if (碰撞体.GetComponent<受击击退>())
                    {
                        // Knockback is half along the robot-to-target direction, half upward.
                        碰撞体.GetComponent<受击击退>().击退(
                            死亡爆炸击退 * (Vector2)(碰撞体.transform.position - transform.position).normalized * 0.5f +
                            死亡爆炸击退 * (Vector2)Vector2.up * 0.5f,
                            gameObject);
                    }
                }
            }
            全局.触发攻击效果(
                gameObject,
                命中目标组,
                死亡爆炸伤害,
                0,
                null,
                GetComponent<战斗>().当攻击命中时);
        });
    }

    private void FixedUpdate()
    {
        // The clamp keeps the cooldown at zero or above. Once it hits zero, the dash state is
        // re-entered every 10 seconds.
        冲刺冷却剩余时间 = Mathf.Max(冲刺冷却剩余时间 - Time.fixedDeltaTime, 0);
        if(冲刺冷却剩余时间 <= 0)
        {
            冲刺冷却剩余时间 = 10;
            GetComponent<状态图>().切换状态("攻击-剑击");
        }
    }
}
