/*
 * Keeps a 0–100 energy pool and turns each added skill into a 忙碌-tagged state named 技能-名称, plus an
 * event with the same name. Firing the event spends the skill's cost and enters its state only
 * when the object isn't busy and has enough energy. Entering and leaving the state set 正在释放的技能,
 * whose update效果 runs each fixed step, and 结束技能 returns to idle. Energy regenerates on a 0.5 s
 * timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SL.BetterUnity;
using SL.Wait;

public class 角色技能 : 状态组件
{
    public const float 最大能量值 = 100;
    public const float 能量回复间隔 = 0.5f;

    //对于技能，为其设定的状态名是"技能-名称"，可直接设定转换技能状态到其他状态的条件
    [Header("能量")]
    public float 能量回复速率; //每秒能量回复点数
    public Slider 能量条;

    [Header("技能")]
    public List<技能> 技能组 = new List<技能>();

    public UnityEvent<GameObject> 当能量值变化时;

    public float 能量值 { get; private set; }
    private 技能 正在释放的技能;
    private 战斗 战斗;

    public void 设置能量值(float 值)
    {
        float 原值 = 能量值;
        能量值 = Mathf.Clamp(值, 0, 最大能量值);
        if (原值 != 能量值)
        {
            if (能量条)
                能量条.value = 能量值 / 最大能量值;
            当能量值变化时.Invoke(gameObject);
        }
    }


    public void 回复能量(float 回复量)
    {
        设置能量值(能量值 + 回复量);
    }


    public void 消耗能量(float 消耗量)
    {
        设置能量值(能量值 - 消耗量);
    }


    public void 添加技能(技能 技能)
    {
        技能组.Add(技能);
        状态图.添加状态(
            new 状态(
                "技能-" + 技能.名称,
                new 状态标签[] { 状态标签.忙碌 },
                当切入时 : (自身) =>
                {
                    正在释放的技能 = 技能;
                    技能.当开始释放时?.Invoke(自身);
                },
                当切出时 : (自身) =>
                {
                    正在释放的技能 = null;
                    技能.当结束释放时?.Invoke(自身);
                }
            )
        );
        状态图.添加事件(
            "技能-" + 技能.名称,
            (自身) =>
            {
                if (状态图.包含状态标签(状态标签.忙碌) == false && 能量值 >= 技能.能量消耗)
                {
                    消耗能量(技能.能量消耗);
                    状态图.切换状态("技能-" + 技能.名称);
                }
            }
        );
    }

    public void 激活技能(int 技能号)
    {
        // 技能号 indexes 技能组 in the order skills were added, and an out-of-range number throws.
        状态图.触发事件("技能-" + 技能组[技能号].名称);
    }


    public void 结束技能()
    {
        状态图.触发事件("结束技能");
    }


    protected override void Start()
    {
        base.Start();
        战斗 = GetComponent<战斗>();
        状态图.添加事件("结束技能",
            (_) =>
            {
                if (正在释放的技能 != null)
                    状态图.切换状态("idle");
            }
        );

        // Each tick adds rate × 0.5, so a rate of 10 gives 5 every half second, or 10 per second.
        Wait.Seconds(能量回复间隔, () => { 回复能量(能量回复速率 * 能量回复间隔); })
        .Repeat(0)
        .Start();
    }

    void FixedUpdate()
    {
        if (正在释放的技能 != null && 正在释放的技能.update效果 != null)
            正在释放的技能.update效果(gameObject);
    }
}
