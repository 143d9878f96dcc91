/*
 * Draws a short-lived lightning line from its emitter along 方向 and resolves what it hits. The
 * nearest qualifying raycast hit ends the line. A water hit becomes repeated area pulses on that
 * water's registered occupants plus a burst of spark particles, while a hit on a non-ally or a 地块
 * deals single-target damage. The caller must set the public fields right after instantiating,
 * before Start reads them. The line grows in, fades after two thirds of its life and is destroyed
 * at 0.3 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using SL.Wait;
using SL.BetterUnity;

public class 闪电 : MonoBehaviour
{
    private const float 存在时间 = 0.3f;
    private const float 速度 = 25f;

    [HideInInspector] public Vector2 方向;
    [HideInInspector] public float 最大长度;
    [HideInInspector] public GameObject 发射者;
    [HideInInspector] public Vector2 发射位置;
    [HideInInspector] public float 伤害;
    [HideInInspector] public float 击退;
    [HideInInspector] public GameObject 击中特效;
    [HideInInspector] public UnityEvent<GameObject, List<命中数据>> 当攻击命中时;
    [HideInInspector] public UnityEvent<GameObject, 命中数据> 当击杀目标时;

    public Color 水中粒子颜色;

    private LineRenderer lineRenderer;


    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        // From() makes the width tween from 0 up to the prefab's width over 0.1 s.
        _ = DOTween.To(() => { return lineRenderer.widthMultiplier; }, (float 值) => { lineRenderer.widthMultiplier = 值; }, 0, 存在时间 / 3).From();
        // RaycastAll returns hits nearest first, and the loop stops at the first qualifying one.
        // Allies that aren't 地块 are passed through, and if nothing qualifies the end point keeps
        // its prefab value.
        foreach (RaycastHit2D raycastHit2D in Physics2D.RaycastAll(lineRenderer.GetPosition(0), 方向, 最大长度))
            if (raycastHit2D.collider.GetComponent<水域>()) //广播效果，由击中水面触发
            {
                lineRenderer.SetPosition(1, raycastHit2D.point);
                float 伤害半径 = 5;
                void 广播Lambda(bool 传入发射者)
                {
                    Collider2D[] 伤害半径内 = Physics2D.OverlapCircleAll(raycastHit2D.point, 伤害半径);
                    List<命中数据> 命中数据组 = new List<命中数据>();
                    foreach (Collider2D col in 伤害半径内)
                        if (raycastHit2D.collider.GetComponent<水域>().碰撞组.Contains(col.gameObject))
                        {
                            命中数据 命中数据 = new 命中数据();
                            命中数据.对象 = col.gameObject;
                            命中数据.命中位置 = col.bounds.ClosestPoint(raycastHit2D.point);
                            命中数据组.Add(命中数据);
                        }
                    // The first pulse carries full damage, knockback and the source. The later
                    // pulses deal 1/8 of the damage with no source, effect, hit or kill event.
                    float 真伤害 = 传入发射者 ? 伤害 : 伤害 * 0.125f;
                    float 真击退 = 传入发射者 ? 击退 : 0;
                    GameObject 真S = 传入发射者 ? 发射者 : null;
                    GameObject 真SS = 传入发射者 ? 击中特效 : null;
                    UnityEvent<GameObject, List<命中数据>> 真SSS = 传入发射者 ? 当攻击命中时 : null;
                    全局.触发攻击效果(真S, 命中数据组, 真伤害, 真击退, 真SS, 真SSS, 传入发射者 ? 当击杀目标时 : null);
                }

                广播Lambda(true);
                // Four weaker pulses follow, at 0.5, 1, 1.5 and 2 s.
                for (int i = 1; i <= 4; i++)
                    Wait.Seconds(i * 0.5f, () => { 广播Lambda(false); }).Start();
                int 水电特效每次生成数量 = 20;
                void 生成水电特效Lambda()
                {
                    for (int i = 0; i < 水电特效每次生成数量; i++)
                    {
                        float 角度 = Random.Range(0, 2 * Mathf.PI);
                        float 半径 = Random.Range(0, 伤害半径);
                        Vector2 位置 = raycastHit2D.point + new Vector2(Mathf.Cos(角度) * 半径, Mathf.Sin(角度) * 半径);
                        // A particle spawns only where the random point lies on water, so tries
                        // that land on dry ground produce nothing.
                        foreach (Collider2D col in Physics2D.OverlapCircleAll(位置, 0.05f))
                            if (col.GetComponent<水域>())
                            {
                                GameObject 本次粒子 = Instantiate(Resources.Load<GameObject>("水电粒子"), 位置, Quaternion.Euler(0, 0, Random.Range(-45f, 45f)));
                                float 本次粒子存在时间 = 0.5f;
                                _ = 本次粒子.transform.DOMove(本次粒子.transform.TransformPoint(Vector3.up * Random.Range(0.4f, 0.75f)), 本次粒子存在时间);
                                Wait.Seconds(本次粒子存在时间 / 2, () =>
                                {
                                    _ = DOTweenModuleSprite.DOFade(本次粒子.GetComponent<SpriteRenderer>(), 0, 本次粒子存在时间 / 2).onComplete += () =>
                                    {
                                        Destroy(本次粒子);
                                    };
                                }).Start();
                                break;
                            }
                    }
                }

                // Particle batches run about every 0.05 s for 2 s, the same span as the damage
                // pulses.
                for (float 秒数 = 0; 秒数 <= 2f; 秒数 += 0.05f)
                    Wait.Seconds(秒数, 生成水电特效Lambda).Start();
                break;
            }
            else if (!全局.是队友(raycastHit2D.collider.gameObject, 发射者) || raycastHit2D.collider.GetComponent<地块>()) //单体效果，由击中单体触发
            {
                lineRenderer.SetPosition(1, raycastHit2D.point);
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = raycastHit2D.collider.gameObject;
                命中数据.命中位置 = raycastHit2D.point;
                全局.触发攻击效果(发射者, new List<命中数据>() { 命中数据 }, 伤害, 击退, 击中特效, 当攻击命中时, 当击杀目标时);
                break;
            }

        // The fade starts at 0.2 s and lasts 0.1 s, so it ends just as Destroy fires at 0.3 s.
        Wait.Seconds(Mathf.Max(存在时间 * 2 / 3, 0), () =>
        {
            foreach (Material material in lineRenderer.materials)
                _ = material.DOColor(new Color(1, 1, 1, 0), 存在时间 / 3);
        }).Start();
        Destroy(gameObject, 存在时间);
    }

    void FixedUpdate()
    {
        // Keeps the line's start pinned to the emitter's muzzle point as the emitter moves; the
        // end point stays where the hit was.
        lineRenderer.SetPosition(0, 发射者.transform.TransformPoint(发射位置));
    }
}
