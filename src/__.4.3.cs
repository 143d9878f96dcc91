/*
 * Describes one state of a 状态图: its name, a list of tags, and optional callbacks for entering,
 * leaving and each update. The constructor copies the given tags into the state's own list, so a
 * null tag array throws there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class 状态
{
    public string 名称;
    public List<状态标签> 标签 = new List<状态标签>();

    public UnityAction<GameObject> 当切入时;
    public UnityAction<GameObject> 当切出时;
    public UnityAction<GameObject> update;

    public 状态(string 名称, 状态标签[] 标签, UnityAction<GameObject> 当切入时 = null,
        UnityAction<GameObject> 当切出时 = null, UnityAction<GameObject> update = null)
    {
        this.名称 = 名称;
        foreach (var 状态标签 in 标签)
            this.标签.Add(状态标签);
        this.当切入时 = 当切入时;
        this.当切出时 = 当切出时;
        this.update = update;
    }
}
