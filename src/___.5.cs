/*
 * Base projectile that records where it was launched and turns each physics step to face its
 * motion. On entering a trigger it builds hit data and tests it with 是许可目标, or with the default
 * test if that is unset. Accepted hits go to 全局.触发攻击效果 and use up one of 穿透个数, and the projectile
 * destroys itself when that count reaches zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class 投掷物 : MonoBehaviour
{
    public delegate bool 目标判断函数(命中数据 目标);


    [HideInInspector] public float 伤害;
    [HideInInspector] public float 击退;
    [HideInInspector] public GameObject 击中特效;
    [HideInInspector] public GameObject 发射者;
    [HideInInspector] public float 速度;

    [HideInInspector] public UnityEvent<GameObject, System.Collections.Generic.List<命中数据>> 当攻击命中时;
    [HideInInspector] public UnityEvent<GameObject, 命中数据> 当击杀目标时;


    [HideInInspector] public int 穿透个数 = 1;

    public 目标判断函数 是许可目标;
    public bool 默认目标判断函数(命中数据 目标)
    {
        // Rejects a missing object, teammates of 发射者, trigger colliders, and objects on the "食物"
        // layer.
        return 目标.对象 && !全局.是队友(发射者, 目标.对象) && !目标.碰撞体.isTrigger && !(目标.对象.layer == LayerMask.NameToLayer("食物"));
    }

    protected Vector2 发射位置;
    private Vector2 上帧位置;
    protected virtual void Start()
    {
        发射位置 = transform.position;
    }
    protected virtual void FixedUpdate()
    {
        // The angle comes from the offset since the previous physics step; on the first step 上帧位置
        // is still the zero vector.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(transform.position.y - 上帧位置.y, transform.position.x - 上帧位置.x) * Mathf.Rad2Deg));//设置物体旋转
        上帧位置 = transform.position;
    }
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        命中数据 target = new 命中数据();
        target.对象 = collision.gameObject;
        // The hit point is the spot on the collider's bounds closest to the projectile's centre.
        target.命中位置 = collision.bounds.ClosestPoint(transform.position);
        target.碰撞体 = collision;

        if (是许可目标 != null ? 是许可目标(target) : 默认目标判断函数(target))//根据全局判断
        {
            全局.触发攻击效果(发射者, new System.Collections.Generic.List<命中数据>() { target }, 伤害, 击退, 击中特效, 当攻击命中时, 当击杀目标时);
            穿透个数--;
            // With the default of 1, the first accepted hit destroys the projectile.
            if (穿透个数 == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
