/*
 * Every hit adds freeze to each target with the configured amount and cap. The 鹿角冲撞 skill swaps
 * the horns for charged models, plays its animation and ends after 0.3 s. While it runs, the
 * update moves forward and watches a box ahead. The first non-teammate contact deals boosted
 * damage in a wider box, spawns an effect, adds freeze in a radius of 4 and ends the skill. Ending
 * restores the original horns.
 */
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SL.Wait;
using System.Collections.Generic;
using UnityEngine;
using static SL.Wait.Wait;

public class 雪原鹿人 : MonoBehaviour
{
    public float 攻击冰冻值;
    public float 攻击最大冰冻值;
    public Vector2 鹿角中心位置;

    void Start()
    {
        GetComponent<攻击方式>().当攻击命中时.AddListener((自身, 攻击目标组) =>
        {
            foreach (命中数据 攻击目标 in 攻击目标组)
            {
                全局.增加冰冻值(攻击目标.对象, 攻击冰冻值, 攻击最大冰冻值);
            }
        });
        GetComponent<角色技能>().添加技能(new 技能("鹿角冲撞",
            能量消耗: 75,
            update效果: (自身) =>
            {
                float 前进速度 = 6;
                float 技能半径 = 4;

                // Moves 6 × fixedDeltaTime, for example 0.12 units at a 0.02 s step.
                transform.Translate(Vector2.right * 前进速度 * Time.fixedDeltaTime, Space.Self);
                // The detection box is centred at local (0.5, 0.675) and is 1 × 1.25, so it spans
                // local x 0 to 1.
                Collider2D[] 打中目标 = Physics2D.OverlapBoxAll(transform.TransformPoint(new Vector2(0.5f, 0.675f)), new Vector2(1, 1.25f), 0);

                // Any single non-teammate collider in the box is enough to trigger the impact.
                bool 不是队友 = false;
                foreach (Collider2D col in 打中目标)
                {
                    if (!全局.是队友(gameObject, col.gameObject))
                    {
                        不是队友 = true;
                    }
                }
                if (不是队友)
                {
                    // The damage box spans local x 0 to 1.5, wider than the detection box, so
                    // targets just beyond the trigger are also hit.
                    Collider2D[] 打中阻碍 = Physics2D.OverlapBoxAll(transform.TransformPoint(new Vector2(0.75f, 0.675f)), new Vector2(1.5f, 1.25f), 0);
                    List<命中数据> 命中目标列表 = new List<命中数据>();
                    foreach (Collider2D col in 打中阻碍)
                    {
                        if (!全局.是队友(gameObject, col.gameObject))
                        {
                            命中目标列表.Add(new 命中数据
                            {
                                对象 = col.gameObject,
                                命中位置 = col.bounds.ClosestPoint(transform.TransformPoint(new Vector2(0.5f, 0.8f))),
                                碰撞体 = col
                            });
                        }
                    }

                    // Impact deals twice the normal damage and five times the knockback.
                    全局.触发攻击效果(gameObject,
                        命中目标列表,
                        GetComponent<攻击方式>().获取伤害() * 2,
                        GetComponent<攻击方式>().获取击退() * 5,
                        GetComponent<攻击方式>().击中特效,
                        GetComponent<战斗>().当攻击命中时,
                        null);
                    GameObject 鹿角冲撞技能特效 = Instantiate(Resources.Load<GameObject>("雪原鹿人技能特效"), transform.TransformPoint(鹿角中心位置), Quaternion.identity);
                    Destroy(鹿角冲撞技能特效, 1.5f);

                    // Freeze is added to every non-teammate within radius 4 of the horn centre,
                    // even those outside the damage box.
                    foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.TransformPoint(鹿角中心位置), 技能半径))
                    {
                        if (!全局.是队友(gameObject, col.gameObject))
                        {
                            // An amount of 50 with a cap of 50 brings freeze up to 50 and keeps
                            // any higher value.
                            全局.增加冰冻值(col.gameObject, 50, 50);
                        }
                    }
                    // Ending right after impact makes the charge hit only once.
                    GetComponent<角色技能>().结束技能();
                }
            },
            当开始释放时: (自身) =>
            {
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("鹿角冲撞");

                // These four child paths must exist under the object, because Find returns null
                // and SetActive would then throw.
                transform.Find("模型/角1").gameObject.SetActive(false);
                transform.Find("模型/角2").gameObject.SetActive(false);
                transform.Find("模型/角1-充能").gameObject.SetActive(true);
                transform.Find("模型/角2-充能").gameObject.SetActive(true);

                // If no impact comes first, the skill ends after 0.3 s, about 6 × 0.3 = 1.8 units
                // of travel.
                Wait.Seconds(0.3f, () =>
                {
                    GetComponent<角色技能>().结束技能();
                }).Start();
            },
            当结束释放时: (自身) =>
            {
                transform.Find("模型/角1").gameObject.SetActive(true);
                transform.Find("模型/角2").gameObject.SetActive(true);
                transform.Find("模型/角1-充能").gameObject.SetActive(false);
                transform.Find("模型/角2-充能").gameObject.SetActive(false);
            })
        );
    }
}
