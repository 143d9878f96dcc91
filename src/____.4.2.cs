/*
 * Base for components that use the sibling 状态图, fetched in Start; an override of Start must call
 * base.Start to get it.
 */
using UnityEngine;

[RequireComponent(typeof(状态图))]
public class 状态组件 : MonoBehaviour
{
    public 状态图 状态图;

    protected virtual void Start()
    {
        状态图 = GetComponent<状态图>();
    }
}
