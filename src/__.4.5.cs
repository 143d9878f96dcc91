/*
 * Keeps a health value clamped to the range 0 to max and routes everything through 设置生命值: damage
 * after a chain of modifier delegates, healing, fall damage, and the starting fill. That setter
 * updates the slider, fires the change event, flashes renderer materials, fires a low-health line,
 * and kills at zero. 击杀 only sets a flag and raises the "死亡" event on the state graph. Start
 * registers the matching state, which disables physics and colliders, plays the death clip, then
 * deactivates the object and destroys it 20 seconds later. FixedUpdate tracks takeoff height for
 * fall damage and kills anything below -100.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(受击))]
public class 生命 : 状态组件
{
    /// <summary>
    /// FixedUpdate kills any object whose y drops below this value.
    /// </summary>
    public const float 虚空最大高度 = -100;
    public float 最大生命值;
    public Slider 生命条;
    public UnityEvent<GameObject> 当生命值变化时;
    public UnityEvent<GameObject> 当死亡时;
    public bool 开启摔落伤害;
    public float 最大安全落地高度;
    public string 死亡动画;
    public float 生命值 { get; private set; }
    public bool 已死亡 { get; private set; }
    /// <summary>
    /// 造成伤害 applies these in list order, and each one receives the previous one's output, so the
    /// order of the list changes the result.
    /// </summary>
    public List<伤害值计算函数> 伤害值计算函数组 = new List<伤害值计算函数>();
    public delegate float 伤害值计算函数(GameObject 自身, GameObject 攻击者, float 原伤害);
    bool 上帧在地面上;
    float 离开地面时Y坐标;
    移动跳跃 移动跳跃;
    Animation anim;
    台词 台词;
    public void 设置生命值(float 值)
    {
        float 原始值 = 生命值;
        // The value is clamped, so the slider and the change event react only to a real change.
        // The flash and kill checks below still run on every call.
        生命值 = Mathf.Clamp(值, 0, 最大生命值);
        if (原始值 != 生命值)
        {
            if (生命条)
            {
                // The slider shows a fraction; for example, 30 of 120 gives 0.25.
                生命条.value = 生命值 / 最大生命值;
            }
            当生命值变化时.Invoke(gameObject);
        }

        // Objects with a 方块 component skip the hurt flash, while the heal flash below applies to
        // every object.
        if (生命值 < 原始值 && GetComponent<方块>() == null)
        {
            foreach (var k in GetComponentsInChildren<Renderer>(true))
            {
                foreach (var j in k.materials)
                {
                    j.SetFloat("_Hurt", 1);
                    // Each material gets its own timer, which clears the flag after 0.25 seconds.
                    SL.Wait.Wait.Seconds(0.25f, () =>
                    {
                        j.SetFloat("_Hurt", 0);
                    }).Start();
                }
            }
        }
        if (生命值 > 原始值)
        {
            foreach (var k in GetComponentsInChildren<Renderer>(true))
            {
                foreach (var j in k.materials)
                {
                    j.SetFloat("_Revert", 1);
                    SL.Wait.Wait.Seconds(0.25f, () =>
                    {
                        j.SetFloat("_Revert", 0);
                    }).Start();
                }
            }
        }

        // This fires only when health crosses 25% downward. With a max of 100, going from 30 to 20
        // triggers it, but going from 20 to 10 does not.
        if (台词 && 原始值 > 最大生命值 * 0.25f && 生命值 <= 最大生命值 * 0.25f)
        {
            台词.触发台词(台词.触发时机.生命值低);
        }

        // Any call that leaves health at zero calls 击杀 again, even if the object is already dead.
        if (生命值 <= 0)
        {
            击杀();
        }
    }

    public Dictionary<string, System.Object> 造成伤害(float 伤害, GameObject 攻击者)
    {
        // The pre-modifier amount is kept so the returned dictionary can report both values.
        float 原伤害 = 伤害;
        foreach (var k in 伤害值计算函数组)
        {
            伤害 = k(gameObject, 攻击者, 伤害);
        }
        设置生命值(生命值 - 伤害);

        // A modifier result of zero or below shows no number. A negative result raises health
        // through the setter.
        if (伤害 > 0)
        {
            全局.创建伤害数值(伤害, transform.position + Vector3.up * 0.5f);
        }

        return new Dictionary<string, System.Object>
        {
            { "攻击者", 攻击者 },
            { "实际伤害", 伤害 },
            { "原伤害", 原伤害 },
        };
    }
    public void 恢复生命(float 恢复量)
    {
        设置生命值(生命值 + 恢复量);

        if (恢复量 > 0)
        {
            全局.创建治疗数值(恢复量, transform.position + Vector3.up * 0.5f);
        }
    }
    void 造成摔落伤害()
    {
        float 落地高度 = 离开地面时Y坐标 - transform.position.y;
        if (落地高度 > 最大安全落地高度)
        {
            // Damage grows linearly past the safe height. With a safe height of 5 and a 10-unit
            // drop, (10/5 − 1) × 0.5 = half of max health.
            设置生命值(生命值 - (((落地高度 / 最大安全落地高度) - 1) * 0.5f * 最大生命值));
        }
    }

    public void 击杀()
    {
        // The flag is set right away; the state switch happens through the "死亡" event handler
        // registered in Start.
        已死亡 = true;

        状态图.触发事件("死亡");
    }

    protected override void Start()
    {
        base.Start();
        移动跳跃 = GetComponent<移动跳跃>();
        anim = GetComponent<Animation>();
        台词 = GetComponent<台词>();

        // Health starts at 0, so filling it here counts as a rise and plays the heal flash once.
        设置生命值(最大生命值);

        状态图.添加状态(new 状态("死亡", new 状态标签[] { 状态标签.死亡, 状态标签.忙碌 }, (GameObject 自身) =>
        {
            当死亡时.Invoke(自身);

            // Making the body kinematic and disabling every child collider stops the corpse from
            // moving or being hit again.
            if (GetComponent<Rigidbody2D>())
                GetComponent<Rigidbody2D>().isKinematic = true;

            foreach (var i in GetComponentsInChildren<Collider2D>())
                i.enabled = false;

            // If the named clip is missing, the duration stays 0 and the object deactivates as
            // soon as that wait completes.
            float 死亡动画时长 = 0;
            if (anim[死亡动画])
            {
                anim.Stop();
                anim.Play(死亡动画);
                死亡动画时长 = anim[死亡动画].length;
            }
            // Only a player-controlled object also opens the failure screen.
            SL.Wait.Wait.Seconds(死亡动画时长, (() =>
            {
                gameObject.SetActive(false);
                if (GetComponent<玩家控制>())
                {
                    全局.设置失败界面开关(true);
                }
            })).Start();
            // Destruction is scheduled separately and happens 20 seconds after entering the state,
            // whatever the clip length is.
            SL.Wait.Wait.Seconds(20, () =>
            {
                Destroy(gameObject);
            }).Start();
        }));
        状态图.添加事件("死亡", (GameObject 自身) =>
        {
            状态图.切换状态("死亡");
        });
    }

    private void FixedUpdate()
    {
        if (移动跳跃 && 开启摔落伤害)
        {
            // On the ground-to-air edge, the height is recorded so landing can measure the drop.
            if (上帧在地面上 == true && 移动跳跃.在地面上() == false)
            {
                离开地面时Y坐标 = transform.position.y;
            }
            // On the air-to-ground edge, fall damage is applied against the recorded height.
            if (上帧在地面上 == false && 移动跳跃.在地面上() == true)
            {
                造成摔落伤害();
            }
            // The grounded value is stored so the next physics step can detect the edges above.
            上帧在地面上 = 移动跳跃.在地面上();
        }
        if (transform.position.y < 虚空最大高度)
        {
            击杀();
        }
    }
}
