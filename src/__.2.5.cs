/*
 * Tracks a freeze amount that drains every physics step by 0.2 × sqrt(生命.最大生命值) per second. The
 * freeze percentage (amount over sqrt(最大生命值), clamped to 0..1) drives the "冰冻减速" speed entry, the
 * "_Freeze" float on materials under 模型, and animation speed. At 100% two effect copies scale in,
 * otherwise they scale out. Start must fill the references before FixedUpdate runs.
 */
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SL.Wait;
using UnityEngine;
using static SL.Wait.Wait;

public class 冰冻 : MonoBehaviour
{
    public Vector2 特效位置;
    public float 冰冻值;
    生命 生命;
    移动跳跃 移动跳跃;
    光眩晕 光眩晕;
    AI AI;
    Animation animation1;
    /// <summary>
    /// Two copies are made in Start from the same prefab: index 0 on sorting layer 身前 and index 1
    /// on 身后.
    /// </summary>
    GameObject[] 特效组 = new GameObject[2];
    bool 正在隐藏特效 = false;

    public void 显示特效()
    {
        foreach (GameObject 特效 in 特效组)
        {
            // Only inactive copies restart the grow tween, so calling this every step at full
            // freeze does not reset the scale.
            if (!特效.activeInHierarchy)
            {
                特效.transform.localScale = Vector2.zero;
                特效.transform.DOScale(1, 0.5f);
                特效.SetActive(true);
            }
        }
    }
    public void 隐藏特效()
    {
        // While a hide is running no new one starts; the flag is cleared by a tween that completes.
        if (正在隐藏特效)
            return;
        foreach (GameObject 特效 in 特效组)
        {
            if (特效.activeInHierarchy)
            {
                正在隐藏特效 = true;
                特效.transform.localScale = Vector2.one;
                特效.transform.DOScale(0, 0.5f).onComplete = () =>
                {
                    特效.SetActive(false);
                    正在隐藏特效 = false;
                };
            }
        }
    }
    public float 增加冰冻值(float 值, float 最大值)
    {
        float 冰冻值保留 = 冰冻值;
        // The outer Max keeps a value already above the cap. For example, with 40 current, +20 and
        // cap 30, Min gives 30 and Max gives 40, so the method returns 0.
        冰冻值 = Mathf.Max(Mathf.Min(冰冻值 + 值, 最大值), 冰冻值);
        // Returns the amount actually added after capping.
        return 冰冻值 - 冰冻值保留;
    }
    public float 减少冰冻值(float 值)
    {
        float 冰冻值保留 = 冰冻值;
        // Floors at zero. For example, 5 minus 8 leaves 0 and the method returns 5.
        冰冻值 = Mathf.Max(冰冻值 - 值, 0);
        return 冰冻值保留 - 冰冻值;
    }
    public float 获取冰冻百分比()
    {
        // For example, 最大生命值 400 gives sqrt 20, so 冰冻值 10 is 0.5 and any value of 20 or more is 1.
        return Mathf.Clamp01(冰冻值 / Mathf.Sqrt(生命.最大生命值));
    }
    void Start()
    {
        生命 = GetComponent<生命>();
        移动跳跃 = GetComponent<移动跳跃>();
        光眩晕 = GetComponent<光眩晕>();
        AI = GetComponent<AI>();
        animation1 = GetComponent<Animation>();
        特效组[0] = Instantiate(Resources.Load<GameObject>("冰冻特效"), transform);
        特效组[0].transform.localPosition = 特效位置;
        特效组[0].GetComponent<SpriteRenderer>().sortingLayerName = "身前";
        特效组[0].SetActive(false);
        特效组[1] = Instantiate(Resources.Load<GameObject>("冰冻特效"), transform);
        特效组[1].transform.localPosition = 特效位置;
        特效组[1].GetComponent<SpriteRenderer>().sortingLayerName = "身后";
        特效组[1].SetActive(false);
    }
    void FixedUpdate()
    {
        // With 最大生命值 400 this drains 20 × 0.2 = 4 per second.
        冰冻值 = Mathf.Max(冰冻值 - Mathf.Sqrt(生命.最大生命值) * Time.fixedDeltaTime * 0.2f, 0);

        // A percentage of 0.5 halves speed and full freeze gives a factor of 0.
        移动跳跃.移动速度修改器.设置值("冰冻减速", 1 - 获取冰冻百分比());

        Renderer[] renders = transform.Find("模型").GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renders)
        {
            foreach (Material material in render.materials)
            {
                material.SetFloat("_Freeze", 获取冰冻百分比());
            }
        }

        // Animation speed is left alone while 光眩晕 has a positive 眩晕值, since that component sets
        // speed 0 during stun.
        if (!光眩晕 || 光眩晕.眩晕值 <= 0)
        {
            foreach (AnimationState state in animation1)
            {
                state.speed = 1 - 获取冰冻百分比();
            }
        }
        // 判定和冰冻效果显示
        if (获取冰冻百分比() >= 1)
        {
            显示特效();
        }
        else
        {
            隐藏特效();
        }
    }
}
