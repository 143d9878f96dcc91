/*
 * Gives the character a timed shield, healing on hits, and the dash skill "极速冲击". Each change to
 * the shield timer goes through 设置盾剩余时间, which fades the 盾 sprite only when the timer crosses
 * zero. FixedUpdate counts the timer down, and a damage function added to 生命 cuts incoming damage
 * while it is positive. The skill's start callback sets a 4-second shield, switches layers,
 * enables effects and ends the skill after 0.2 s. Its continuous callback moves forward and hits
 * each non-teammate once, and its end callback undoes the layer and effect changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SL.Wait;

public class 小剑士 : MonoBehaviour
{
    private 生命 生命;
    /// <summary>
    /// Objects already hit during the current dash; the end callback clears it.
    /// </summary>
    private List<GameObject> 技能已攻击对象组 = new List<GameObject>();
    // 盾
    private SpriteRenderer 盾;
    private float 盾剩余时间;
    private void 设置盾剩余时间(float 时间)
    {
        float 旧值 = 盾剩余时间;
        盾剩余时间 = 时间;
        // The tween only starts on a transition. Going from 4 to 3.98 starts nothing, while going
        // from 0 to 4 fades alpha to 1 over 0.5 s.
        if (旧值 <= 0 && 盾剩余时间 > 0)
        {
            盾.DOColor(new Color(1, 1, 1, 1), 0.5f);
        }
        else if(旧值 > 0 && 盾剩余时间 <= 0)
        {
            盾.DOColor(new Color(1, 1, 1, 0), 0.5f);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        生命 = GetComponent<生命>();
        盾 = transform.Find("盾").GetComponent<SpriteRenderer>();

        GetComponent<攻击方式>().当攻击命中时.AddListener((GameObject 自身, List<命中数据> 攻击目标组) =>
        {
            // Heals 最大生命值 × 0.25/8 per target. With 最大生命值 200 and 2 targets, that is 200 × 0.03125
            // × 2 = 12.5.
            生命.恢复生命(生命.最大生命值 * (0.25f / 8) * 攻击目标组.Count);
        });

        GetComponent<生命>().伤害值计算函数组.Add((GameObject 自身, GameObject 攻击者, float 原伤害) =>
        {
            if(盾剩余时间 > 0)
            {
                // While the shield timer is positive, damage is scaled to 40%, so 50 becomes 20.
                return 原伤害 * 0.4f;
            }
            else
            {
                return 原伤害;
            }
        });
        
        GetComponent<角色技能>().添加技能(new 技能(
            "极速冲击",
            能量消耗: 60,
            (GameObject 自身) =>
            {
                // 持续
                float 速度 = 8;
                // Moves 8 units per second along local right, applied as 8 × fixedDeltaTime per
                // call.
                transform.Translate(Vector2.right * 速度 * Time.fixedDeltaTime, Space.Self);

                // The hit box is 1 × 1.5, centered at local (0.5, 0.8).
                Collider2D[] 经过的碰撞体组 = Physics2D.OverlapBoxAll(transform.TransformPoint(new Vector2(0.5f, 0.8f)), new Vector2(1, 1.5f), 0);
                List<命中数据> 攻击目标组 = new List<命中数据>();
                foreach(var 碰撞体 in 经过的碰撞体组)
                {
                    if (技能已攻击对象组.Contains(碰撞体.gameObject) == false && 全局.是队友(gameObject, 碰撞体.gameObject) == false)
                    {
                        技能已攻击对象组.Add(碰撞体.gameObject);
                        攻击目标组.Add(new 命中数据()
                        {
                            对象 = 碰撞体.gameObject,
                            命中位置 = (Vector2)碰撞体.bounds.ClosestPoint(transform.TransformPoint(new Vector2(0.5f, 0.8f))),
                            碰撞体 = 碰撞体
                        });
                        if(碰撞体.GetComponent<光眩晕>())
                        {
                            // Stun is added only on an object's first hit in this dash, because
                            // the hit-list check above already filtered repeats.
                            碰撞体.GetComponent<光眩晕>().增加眩晕值(20, 20);
                        }
                    }
                }
                // Damage is 2.5× and knockback 1.5× the values from 攻击方式, and this call is made
                // even when no new target was found.
                全局.触发攻击效果(
                    gameObject,
                    攻击目标组,
                    GetComponent<攻击方式>().获取伤害() * 2.5f,
                    GetComponent<攻击方式>().获取击退() * 1.5f,
                    GetComponent<攻击方式>().击中特效,
                    GetComponent<战斗>().获取攻击命中事件(GetComponent<攻击方式>()));

            },
            (GameObject 自身) =>
            {
                // 启动
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("极速冲击");
                设置盾剩余时间(4);
                // The skill is ended from its own start callback through Wait.Seconds with 0.2; at
                // 8 units per second that is roughly 1.6 units of travel.
                Wait.Seconds(0.2f, () =>
                {
                    GetComponent<角色技能>().结束技能();
                }).Start();
                // The layer is "不碰撞生物" during the dash; the end callback sets it to "玩家".
                gameObject.layer = LayerMask.NameToLayer("不碰撞生物");
                transform.Find("模型/技能特效").gameObject.SetActive(true);
                transform.Find("拖尾").gameObject.SetActive(true);
            },
            (GameObject 自身) =>
            {
                // 结束
                技能已攻击对象组.Clear();
                gameObject.layer = LayerMask.NameToLayer("玩家");
                transform.Find("模型/技能特效").gameObject.SetActive(false);
                transform.Find("拖尾").gameObject.SetActive(false);
            }
            ));
    }

    private void FixedUpdate()
    {
        // The shield drains by fixedDeltaTime each physics step and clamps at 0, so the fade-out
        // runs once when it reaches zero.
        设置盾剩余时间(Mathf.Max(盾剩余时间 - Time.fixedDeltaTime, 0));
    }
}
