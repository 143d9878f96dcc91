/*
 * Runs a small state machine on a GameObject. States live in a list and are looked up by name,
 * named events map to callbacks, and at most one state is current. Start enters the built-in idle
 * state. A switch calls the old state's exit callback before the new state's enter callback, and
 * FixedUpdate runs the current state's update on each physics step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class 状态图 : MonoBehaviour
{
    [HideInInspector] public List<状态> 状态组;

    public 状态 当前状态;
    public Dictionary<string, UnityAction<GameObject>> 事件组;
    public string idle动画;

    public 状态图()
    {
        // The idle state restarts the Animation component on the clip named by idle动画, read at the
        // moment the state is entered.
        状态组 = new List<状态>
        {
            new 状态("idle", new 状态标签[] { }, 自身 =>
            {
                自身.GetComponent<Animation>().Stop();
                自身.GetComponent<Animation>().Play(自身.GetComponent<状态图>().idle动画);
            }, null, null)
        };

        事件组 = new Dictionary<string, UnityAction<GameObject>>();

        idle动画 = "idle";
    }

    public void 触发事件(string 事件)
    {
        // Unknown event names are ignored.
        if (事件组.ContainsKey(事件))
            事件组[事件].Invoke(gameObject);
    }

    public 状态 获取状态(string 名称)
    {
        // Linear search by name; when names repeat, the first added state wins, so an added state
        // named idle is never returned.
        foreach (var 状态 in 状态组)
            if (状态.名称 == 名称)
                return 状态;

        return null;
    }

    public void 切换状态(string 名称)
    {
        // An unknown name leaves the current state unchanged.
        var temp = 获取状态(名称);
        if (temp != null)
            切换状态(temp);
    }

    private void 切换状态(状态 状态)
    {
        // Switching to the state that is already current does nothing, so its enter callback does
        // not run again.
        if (当前状态 == 状态) return;
        if (当前状态 != null && 当前状态.当切出时 != null)
            当前状态.当切出时(gameObject);
        当前状态 = 状态;
        if (状态.当切入时 != null)
            状态.当切入时(gameObject);
    }

    public void 添加状态(状态 状态)
    {
        状态组.Add(状态);
    }

    public void 添加事件(string 名称, UnityAction<GameObject> 动作)
    {
        // Dictionary.Add throws ArgumentException when the name is already registered.
        事件组.Add(名称, 动作);
    }

    public bool 包含状态标签(状态标签 标签)
    {
        return 当前状态 != null && 当前状态.标签.Contains(标签);
    }

    private void Start()
    {
        切换状态("idle");
    }

    private void FixedUpdate()
    {
        if (当前状态 != null && 当前状态.update != null)
            当前状态.update(gameObject);
    }
}
