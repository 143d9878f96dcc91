/*
 * Each physics step, finds every collider within 冰冻范围 of this object and, for each one not on its
 * team, adds 冰冻速率 per second of freeze, passing 最大冰冻值 along.
 */
using UnityEngine;

public class 幻月 : MonoBehaviour
{
    public float 冰冻速率;
    public float 最大冰冻值;
    public float 冰冻范围;
    private void FixedUpdate()
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, 冰冻范围);
        foreach (Collider2D collider2D in colliders)
        {
            if (!全局.是队友(collider2D.gameObject, gameObject))
            {
                全局.增加冰冻值(collider2D.gameObject, 冰冻速率 * Time.fixedDeltaTime, 最大冰冻值);
            }
        };
    }
}
