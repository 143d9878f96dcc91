/*
 * Rage runs from 0 to 100 and rises by 10 per target hit. It is held for 2 s after a hit, then
 * drains 20 per second. The 40% and 75% tiers pick the damage and speed multipliers, the particle
 * rate and the "_Frenzy" shader value each physics step. The 重斧出击 skill opens an 8 s window with a
 * fading sprite, during which hits add stun to targets that have 光眩晕.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SL.Wait;
using UnityEngine;
using static SL.Wait.Wait;

public class 狂斧武神 : MonoBehaviour
{
    const float 最大狂暴值 = 100;
    public float 狂暴值;
    战斗 战斗;
    移动跳跃 移动跳跃;
    ParticleSystem 狂暴特效粒子系统;
    SpriteRenderer 技能狂暴特效;
    float 保留狂暴值剩余时间;
    float 技能剩余时间;
    状态图 状态图;

    /// <summary>
    /// Fades happen only when the timer crosses zero. Recasting from 3 to 8 adds no fade, while
    /// 0.01 down to 0 fades out.
    /// </summary>
    void 设置技能剩余时间(float 时间)
    {
        float 技能剩余时间值 = 技能剩余时间;
        技能剩余时间 = 时间;
        if (技能剩余时间值 <= 0 && 技能剩余时间 > 0)
        {
            DOTweenModuleSprite.DOFade(技能狂暴特效, 1, 0.5f);
            return;
        }
        if (技能剩余时间值 > 0 && 技能剩余时间 <= 0)
        {
            DOTweenModuleSprite.DOFade(技能狂暴特效, 0, 0.5f);
            return;
        }
    }
    /// <summary>
    /// For example, 50 rage is 0.5 and gives 1.5. Exactly 75 gives 2, and 39 gives 1.
    /// </summary>
    float 获取狂暴伤害加成()
    {
        if (狂暴值 / 最大狂暴值 >= 0.75f)
        {
            return 2;
        }
        if (狂暴值 / 最大狂暴值 >= 0.4f)
        {
            return 1.5f;
        }
        return 1;
    }
    float 获取狂暴移动速度加成()
    {
        if (狂暴值 / 最大狂暴值 >= 0.75f)
        {
            return 1.5f;
        }
        if (狂暴值 / 最大狂暴值 >= 0.4f)
        {
            return 1.25f;
        }
        return 1;
    }
    int 获取狂暴粒子发射数量()
    {
        if (狂暴值 / 最大狂暴值 >= 0.75f)
        {
            return 15;
        }
        if (狂暴值 / 最大狂暴值 >= 0.4f)
        {
            return 5;
        }
        return 0;
    }
    float 获取材质狂暴值()
    {
        if (狂暴值 / 最大狂暴值 >= 0.75f)
        {
            return 1;
        }
        if (狂暴值 / 最大狂暴值 >= 0.4f)
        {
            return 0.5f;
        }
        return 0;
    }
    void 设置狂暴值(float 值)
    {
        狂暴值 = Mathf.Clamp(值, 0, 最大狂暴值);
    }
    void 增加狂暴值(float 量)
    {
        设置狂暴值(狂暴值 + 量);
    }
    void 减少狂暴值(float 量)
    {
        设置狂暴值(狂暴值 - 量);
    }
    void Start()
    {
        战斗 = GetComponent<战斗>();
        移动跳跃 = GetComponent<移动跳跃>();
        状态图 = GetComponent<状态图>();

        狂暴特效粒子系统 = transform.Find("狂暴特效").GetComponent<ParticleSystem>();
        技能狂暴特效 = transform.Find("技能狂暴特效").GetComponent<SpriteRenderer>();

        GetComponent<攻击方式>().当攻击命中时.AddListener((自身, 命中目标组) =>
        {
            // Three targets hit at once add 30.
            增加狂暴值(10 * 命中目标组.Count);
            // Each hit restarts the 2 s hold before drain resumes.
            保留狂暴值剩余时间 = 2;

            if (技能剩余时间 > 0)
            {
                foreach (命中数据 攻击目标 in 命中目标组)
                {
                    if (攻击目标.对象 && 攻击目标.对象.GetComponent<光眩晕>())
                    {
                        // Stun goes up to 30, and a target already above 30 keeps its value.
                        攻击目标.对象.GetComponent<光眩晕>().增加眩晕值(30, 30);
                    }
                }
            }
        });
        GetComponent<角色技能>().添加技能(new 技能("重斧出击",
            能量消耗: 60,
            update效果: (自身) => { },
            当开始释放时: (自身) =>
            {
                设置技能剩余时间(8);
                // The skill state ends at once. The buff lasts only through the 8 s timer.
                GetComponent<角色技能>().结束技能();
            },
            当结束释放时: (自身) => { })
        );
    }
    void FixedUpdate()
    {
        // 狂暴伤害加成
        战斗.伤害修改器.设置值("狂暴武神-狂暴", 获取狂暴伤害加成());

        // 狂暴移动速度加成
        移动跳跃.移动速度修改器.设置值("狂暴武神-狂暴", 获取狂暴移动速度加成());

        // 附属特效
        ParticleSystem.EmissionModule 发射模块 = 狂暴特效粒子系统.emission;
        发射模块.rateOverTime = 获取狂暴粒子发射数量();

        // The drain check runs before the hold timer counts down, so drain starts on the step
        // after the timer reaches 0.
        if (保留狂暴值剩余时间 <= 0)
        {
            减少狂暴值(20 * Time.fixedDeltaTime);
        }
        保留狂暴值剩余时间 = Mathf.Max(保留狂暴值剩余时间 - Time.fixedDeltaTime, 0);

        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (Renderer render in renders)
        {
            foreach (Material material in render.materials)
            {
                // Materials without the property are skipped.
                if (material.HasFloat("_Frenzy"))
                {
                    material.SetFloat("_Frenzy", 获取材质狂暴值());
                }
            }
        }
        // The countdown goes through 设置技能剩余时间 so the sprite fades out when it reaches 0.
        设置技能剩余时间(Mathf.Max(技能剩余时间 - Time.fixedDeltaTime, 0));
    }
}
