/*
 * Central attack controller for an object driven by a state graph. Attack methods add themselves
 * to 攻击方式组, and the 攻击 overloads pick one by name, by index, or by the default slot 0, then have
 * it raise its state event. The controller wraps each attack's hit and kill events so that the
 * attack's own listeners and this component's listeners both run. It also finds non-allied
 * colliders in a box, forwards range queries to a registered method, and offers a camera shake
 * with brief slow motion. Start registers the "结束攻击" event, which returns an attacking state to
 * idle.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class 战斗 : 状态组件
{
    [HideInInspector]
    public List<攻击方式> 攻击方式组 = new List<攻击方式>();
    [HideInInspector]
    public 攻击方式 当前攻击方式;
    [HideInInspector]
    public 乘法修改器 伤害修改器 = new 乘法修改器();
    public UnityEvent<GameObject> 当攻击时;
    public UnityEvent<GameObject, List<命中数据>> 当攻击命中时;
    public UnityEvent<GameObject, 命中数据> 当击杀目标时;

    float 上次攻击时间;
    台词 台词;

    public void 攻击(string 攻击方式)
    {
        // Every entry whose name matches is triggered, so duplicate names start more than one
        // attack.
        foreach (var k in 攻击方式组)
        {
            if (k.名称 == 攻击方式)
            {
                攻击(k);
            }
        }
    }

    public void 攻击(int 攻击方式)
    {
        攻击(攻击方式组[攻击方式]);
    }
    public void 攻击()
    {
        // Slot 0 is where an attack method named 基础攻击 inserts itself.
        攻击(0);
    }

    public void 攻击(攻击方式 方式)
    {
        if (上次攻击时间 == 0 || Time.time - 上次攻击时间 >= 30) //较长时间无战斗才触发
        {
            if (台词)
            {
                台词.触发台词(台词.触发时机.开始战斗);
            }
        }
        // The time is updated even when the attack state is later refused because the object is
        // busy.
        上次攻击时间 = Time.time;

        // This only raises the attack's state event. The animation and effects follow from the
        // state entry, and 触发攻击效果 runs later.
        方式.攻击();
    }

    public void 触发镜头抖动(float 抖动力)
    {
        // The shake lasts 0.2 seconds, with vibrato 5 and randomness 90.
        Camera.main.DOShakePosition(0.2f, 抖动力, 5, 90, true, ShakeRandomnessMode.Full);
        // Time scale is tweened down to 0.4 over 0.1, then back to 1 over another 0.1 once the
        // first tween completes.
        DOTween.To(() => Time.timeScale, value => Time.timeScale = value, 0.4f, 0.1f).onComplete = () => { DOTween.To(() => Time.timeScale, value => Time.timeScale = value, 1f, 0.1f); };
    }

    public UnityEvent<GameObject, List<命中数据>> 获取攻击命中事件(攻击方式 方式)
    {
        // Each call builds a new event whose single listener forwards to the attack method's event
        // first, then to this component's event.
        var evt = new UnityEvent<GameObject, List<命中数据>>();
        evt.AddListener((GameObject 自身, List<命中数据> 命中目标组) =>
        {
            // The method can be null; in that case only this component's listeners run.
            if (方式)
            {
                方式.当攻击命中时.Invoke(自身, 命中目标组);
            }
            当攻击命中时.Invoke(自身, 命中目标组);
        });
        return evt;
    }

    public UnityEvent<GameObject, 命中数据> 获取击杀目标事件(攻击方式 方式)
    {
        var evt = new UnityEvent<GameObject, 命中数据>();
        evt.AddListener((GameObject 自身, 命中数据 被击杀的目标) =>
        {
            if (方式)
            {
                方式.当击杀目标时.Invoke(自身, 被击杀的目标);
            }
            当击杀目标时.Invoke(自身, 被击杀的目标);
        });
        return evt;
    }

    public void 触发攻击效果()
    {
        // Outside an attack state there is no current method, so this does nothing and 当攻击时 is not
        // fired.
        if (当前攻击方式)
        {
            当前攻击方式.攻击效果();
            当攻击时.Invoke(gameObject);
        }
    }
    public void 结束攻击()
    {
        状态图.触发事件("结束攻击");
    }
    public List<命中数据> 获取区域敌人(Vector2 攻击位置, Vector2 偏移, Vector2 大小)
    {
        List<命中数据> 命中目标组 = new List<命中数据>();
        // The box center is the attack position plus the offset, transformed into world space. The
        // size is used as given, and the rotation is 0.
        foreach (Collider2D 目标 in Physics2D.OverlapBoxAll(transform.TransformPoint(攻击位置 + 偏移), 大小, 0))
        {
            if (全局.是队友(目标.gameObject, gameObject) == false)
            {
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = 目标.gameObject;
                // The hit point is the spot on the target's bounds nearest the unshifted attack
                // position, not the box center.
                命中数据.命中位置 = 目标.bounds.ClosestPoint(transform.TransformPoint(攻击位置));

                命中目标组.Add(命中数据);
            }
        }
        return 命中目标组;
    }

    public List<命中数据> 获取射程内敌人()
    {
        return 获取射程内敌人(0);
    }

    public List<命中数据> 获取射程内敌人(int 攻击方式)
    {
        // An index past the end returns an empty list instead of throwing.
        if (攻击方式组.Count > 攻击方式)
        {
            return 攻击方式组[攻击方式].获取射程内敌人();
        }
        return new List<命中数据>(); ;
    }

    public List<命中数据> 获取射程内敌人(string 攻击方式)
    {
        foreach (var k in 攻击方式组)
        {
            if (k.名称 == 攻击方式)
            {
                return k.获取射程内敌人();
            }
        }

        return new List<命中数据>();
    }

    protected override void Start()
    {
        base.Start();
        台词 = GetComponent<台词>();
        状态图.添加事件("结束攻击", (GameObject 自身) =>
        {
            // Only states whose name contains "攻击-" go back to idle, so the event has no effect in
            // other states, such as death.
            if (状态图.当前状态.名称.Contains("攻击-"))
            {
                状态图.切换状态("idle");
                当前攻击方式 = null;
            }
        });
    }
}
