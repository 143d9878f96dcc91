/*
 * Base enemy brain: each physics step, if AI不可运行 reports false, it runs the subclass hook
 * UpdateAI. Subclasses must call base.Start so that 移动跳跃 and 战斗组件 get cached.
 */
using UnityEngine;

public class AI : MonoBehaviour
{
    public 逻辑或修改器 AI不可运行 = new 逻辑或修改器();

    protected 移动跳跃 移动跳跃;
    protected 战斗 战斗组件;
    public bool 攻击停止移动;

    public virtual void 逃跑(GameObject 对象)
    {
        移动跳跃.背对(对象);
        移动跳跃.开始移动();
    }

    public bool AI运行()
    {
        return !AI不可运行.获取值();
    }

    protected virtual void UpdateAI() { }

    protected virtual void Start()
    {
        移动跳跃 = GetComponent<移动跳跃>();
        战斗组件 = GetComponent<战斗>();
    }

    private void FixedUpdate()
    {
        if (AI运行())
        {
            UpdateAI();
            // This check runs after UpdateAI, so when 攻击停止移动 is set and a current 攻击方式 exists, it
            // cancels any 开始移动 the subclass issued this step.
            if (攻击停止移动 && 移动跳跃 && 战斗组件 && 战斗组件.当前攻击方式 != null)
            {
                移动跳跃.停止移动();
            }
        }
    }
}
