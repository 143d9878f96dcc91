/*
 * Gives the character periodic healing, a light stun on its normal hits, and a meteor skill. Start
 * adds a listener to 攻击方式.当攻击命中时 that adds 光眩晕 stun around the first hit point. It also starts a
 * repeating heal and registers the skill. After a 1-second delay, the skill's start callback
 * repeatedly picks a ground point ahead, preferring an enemy's x. It then calls 创建流星 with a spawn
 * point set back along the -75° heading. 创建流星 sets up the projectile and wires its hit event back
 * into 攻击方式.当攻击命中时, so meteor hits also trigger the normal-hit stun. It then adds splash damage
 * and a wider stun.
 */
using System.Collections.Generic;
using UnityEngine;
using SL.Wait;


public class 星辰天仙 : MonoBehaviour
{
    private const float 回血间隔 = 0.5f;
    private const float 流星角度 = -75;
    private 生命 生命;

    private void 创建流星(Vector2 位置)
    {
        // The meteor deals twice 获取伤害. Damage and knockback are read once, when the meteor is
        // created.
        float 流星伤害 = GetComponent<攻击方式>().获取伤害() * 2;
        float 流星击退 = GetComponent<攻击方式>().获取击退();
        GameObject 流星 = Instantiate(
            Resources.Load<GameObject>("投掷物/星辰天仙流星"),
            位置,
            Quaternion.Euler(0, 0, 流星角度));
        流星.GetComponent<直线投掷物>().射程 = 100;
        流星.GetComponent<投掷物>().速度 = 15;
        流星.GetComponent<投掷物>().发射者 = gameObject;
        流星.GetComponent<投掷物>().伤害 = 流星伤害;
        流星.GetComponent<投掷物>().击退 = 流星击退;
        流星.GetComponent<投掷物>().击中特效 = GetComponent<攻击方式>().击中特效;
        // A new UnityEvent replaces whatever the prefab had, so only the listener below runs on a
        // meteor hit.
        流星.GetComponent<投掷物>().当攻击命中时 = new UnityEngine.Events.UnityEvent<GameObject, List<命中数据>>();
        流星.GetComponent<投掷物>().当攻击命中时.AddListener((GameObject 自身, List<命中数据> 命中目标组) =>
        {
            // The caster, not the meteor, is passed as the source, so the Start listener also
            // applies its 12.5 stun for meteor hits.
            GetComponent<攻击方式>().当攻击命中时.Invoke(gameObject, 命中目标组);

            if(命中目标组.Count > 0)
            {
                List<命中数据> 获取半径内目标(float 半径)
                {
                    // The splash is centered only on the first hit's 命中位置. Targets the meteor
                    // itself hit are excluded, so they are not damaged twice.
                    Collider2D[] 碰撞体组 = Physics2D.OverlapCircleAll(命中目标组[0].命中位置, 半径);
                    List<命中数据> 返回值 = new List<命中数据>();
                    foreach(var 碰撞体 in 碰撞体组)
                    {
                        bool 已命中 = false;
                        foreach(命中数据 已命中目标 in 命中目标组)
                        {
                            if(已命中目标.对象 == 碰撞体.gameObject)
                            {
                                已命中 = true;
                            }
                        }
                        if(全局.是队友(碰撞体.gameObject, gameObject) == false && 已命中 == false)
                        {
                            返回值.Add(new 命中数据()
                            {
                                对象 = 碰撞体.gameObject,
                                命中位置 = (Vector2)碰撞体.bounds.ClosestPoint(流星.transform.position),
                                碰撞体 = 碰撞体
                            });
                        }
                    }
                    return 返回值;
                }
                // Splash damage within radius 1 is passed with null effect and null event, so
                // splash hits do not reach 当攻击命中时.
                全局.触发攻击效果(gameObject, 获取半径内目标(1), 流星伤害, 流星击退, null, null);
                // The second query runs with radius 2 and also excludes direct hits, so the 50
                // stun applies only to nearby targets, not the one struck.
                foreach(var i in 获取半径内目标(2))
                {
                    if (i.对象.GetComponent<光眩晕>())
                    {
                        i.对象.GetComponent<光眩晕>().增加眩晕值(50, 50);
                    }
                }
            }
        });
        流星.GetComponent<投掷物>().是许可目标 = (目标) =>
        {
            // A target is accepted when the default check passes and it either has a 受击 component
            // or sits no higher than the caster's y + 0.5 at hit time.
            return
                流星.GetComponent<投掷物>().默认目标判断函数(目标) &&
                (目标.对象.GetComponent<受击>() || 目标.对象.transform.position.y <= transform.position.y + 0.5f);
        };
    }

    private void Start()
    {
        生命 = GetComponent<生命>();

        GetComponent<攻击方式>().当攻击命中时.AddListener((GameObject 自身, List<命中数据> 命中目标组) =>
        {
            // 命中光眩晕
            if (命中目标组.Count > 0)
            {
                // Every non-teammate collider within 1.5 of the first hit point gets 12.5 stun, so
                // an object with several colliders is stunned once per collider.
                foreach (var 光眩目标 in Physics2D.OverlapCircleAll(命中目标组[0].命中位置, 1.5f))
                {
                    if (全局.是队友(gameObject, 光眩目标.gameObject) == false)
                    {
                        if (光眩目标.GetComponent<光眩晕>())
                        {
                            光眩目标.GetComponent<光眩晕>().增加眩晕值(12.5f, 12.5f);
                        }
                    }
                }
            }
        });

        // 定时回血
        Wait.Seconds(回血间隔, () =>
        {
            // Each tick heals 最大生命值 × 0.008 × 0.5. With 1000 that is 4 per 0.5 s, or 0.8% per
            // second.
            生命.恢复生命(生命.最大生命值 * 0.008f * 回血间隔);
        }).Repeat(0).Start();

        GetComponent<角色技能>().添加技能(new 技能(
            "极速冲击",
            能量消耗: 60,
            (GameObject 自身) =>
            {
                // 持续
            },
            (GameObject 自身) =>
            {
                // 启动
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("流星天降");

                Wait.Seconds(1, () =>
                {
                    const int 创建次数 = 4;
                    const float 创建间隔 = 0.3f;
                    const float 到视野中心距离最小 = 6;
                    const float 到视野中心距离最大 = 8;
                    // 创建流星
                    Wait.Seconds(创建间隔, () =>
                    {
                        // 射线检测前方是否有敌人
                        RaycastHit2D[] 碰撞体组 = Physics2D.RaycastAll(
                            transform.position,
                            transform.TransformDirection(Vector2.right),
                            10);
                        List<GameObject> 目标组 = new List<GameObject>();
                        foreach (var 碰撞体 in 碰撞体组)
                        {
                            // This loop filters with 全局.是敌人, while the rest of the file uses the
                            // negated 是队友 check.
                            if (全局.是敌人(gameObject, 碰撞体.collider.gameObject))
                            {
                                目标组.Add(碰撞体.collider.gameObject);
                            }
                        }
                        Vector2 目标位置;
                        if (目标组.Count > 0)
                        {
                            // Only the random enemy's x is used; y stays at the caster's height.
                            目标位置 = new Vector2(目标组[UnityEngine.Random.Range(0, 目标组.Count)].transform.position.x, transform.position.y);
                        }
                        else
                        {
                            // With no enemy on the 10-long ray, a random point 0 to 10 units ahead
                            // along local right supplies the x.
                            目标位置 = new Vector2(transform.TransformPoint(Vector2.right * UnityEngine.Random.Range(0f, 10f)).x, transform.position.y);
                        }
                        // With distance d between 6 and 8, the spawn point is d units back along
                        // the -75° direction. For d = 8 that is about 2.07 left of the target and
                        // 7.73 above it.
                        创建流星(
                           目标位置 -
                            UnityEngine.Random.Range(到视野中心距离最小, 到视野中心距离最大) *
                            new Vector2(Mathf.Cos(流星角度 * Mathf.Deg2Rad), Mathf.Sin(流星角度 * Mathf.Deg2Rad))
                            );

                    }).Repeat(创建次数).Start();
                }).Start();
            },
            (GameObject 自身) =>
            {
                // 结束
            }
            ));
    }
}
