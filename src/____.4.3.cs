using SL.Wait;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knockback whose strength other components can change through modifier functions.
/// </summary>
[RequireComponent(typeof(受击))]
[RequireComponent(typeof(Rigidbody2D))]
public class 受击击退 : MonoBehaviour
{
    Rigidbody2D rigidbody2D;
    // 由其他组件添加击退处理程序，从而影响击退力大小
    public List<击退力计算函数> 击退力计算函数组 = new List<击退力计算函数>();
    public delegate float 击退力计算函数(GameObject 自身, GameObject 攻击者, float 原击退);
    void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }
    public Dictionary<string, object> 击退(float 击退力, GameObject 攻击者)
    {
        // Direction goes from the attacker toward this object; at the same position normalized
        // gives zero force. With no attacker there is no direction (and no knockback below).
        return 击退(攻击者 ? 击退力 * (transform.position - 攻击者.transform.position).normalized : Vector2.zero, 攻击者);
    }
    public Dictionary<string, object> 击退(Vector2 击退力, GameObject 攻击者)
    {
        // With no attacker, no force is applied and the result is empty.
        if (攻击者)
        {
            float 原击退 = 击退力.magnitude;
            foreach (击退力计算函数 函数 in 击退力计算函数组)
            {
                // Modifiers run in list order, each receiving the previous result; only the
                // magnitude changes.
                击退力 = 击退力.normalized * 函数(gameObject, 攻击者, 击退力.magnitude);
            }
            rigidbody2D.AddForce(击退力);
            return new Dictionary<string, object>
            {
                ["攻击者"] = 攻击者,
                ["击退"] = 击退力.magnitude,
                ["原击退"] = 原击退
            };
        }
        return new Dictionary<string, object>();
    }
}
