/*
 * Tracks a stun value that drains by sqrt(生命.最大生命值) per second. While it is positive, the
 * component zeroes movement speed, sets the "光眩晕" entry in AI不可运行, stops every animation state and
 * shows the effect. At zero it removes those entries, restores animation speed 1 and hides the
 * effect.
 */
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SL.Wait;
using UnityEngine;
using static SL.Wait.Wait;

public class 光眩晕 : MonoBehaviour
{
    public Vector2 特效位置;
    public float 眩晕值;
    生命 生命;
    移动跳跃 移动跳跃;
    AI AI;
    Animation animation1;
    GameObject 特效;

    public void 增加眩晕值(float 值, float 最大值)
    {
        // A value already above 最大值 is kept. Adding can raise it up to the cap but never lowers
        // it.
        眩晕值 = Mathf.Max(Mathf.Min(眩晕值 + 值, 最大值), 眩晕值);
    }
    void Start()
    {
        生命 = GetComponent<生命>();
        移动跳跃 = GetComponent<移动跳跃>();
        AI = GetComponent<AI>();
        animation1 = GetComponent<Animation>();
        特效 = Instantiate(Resources.Load<GameObject>("眩晕特效"), transform);
        特效.transform.localPosition = 特效位置;

        特效.SetActive(false);
    }
    void FixedUpdate()
    {
        // For example, 最大生命值 100 drains 10 per second, so a stun of 30 lasts 3 s.
        眩晕值 = Mathf.Max(眩晕值 - Mathf.Sqrt(生命.最大生命值) * Time.fixedDeltaTime, 0);
        if (眩晕值 > 0)
        {
            if (移动跳跃)
            {
                移动跳跃.移动速度修改器.设置值("光眩晕", 0);
            }
            if (AI)
            {
                AI.AI不可运行.设置值("光眩晕", true);
            }
            foreach (AnimationState state in animation1)
            {
                state.speed = 0;
            }
            特效.SetActive(true);
        }
        else
        {
            if (移动跳跃)
            {
                移动跳跃.移动速度修改器.移除值("光眩晕");
            }
            if (AI)
            {
                AI.AI不可运行.移除值("光眩晕");
            }
            foreach (AnimationState state in animation1)
            {
                state.speed = 1;
            }
            特效.SetActive(false);
        }
    }
}
