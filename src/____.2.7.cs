/*
 * Base class for one named attack on an object that also has 战斗. Start registers the attack in the
 * controller's list, with 基础攻击 at slot 0. It adds a busy state named "攻击-" plus its name, in which
 * moving and jumping stay allowed, and an event that enters that state only when no busy state is
 * active. Entering the state makes this the controller's current attack and plays its clip;
 * leaving clears it. Subclasses override 攻击效果 to launch projectiles, and the range queries cast a
 * ray from the local firing position along the firing angle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(战斗))]
public class 攻击方式 : MonoBehaviour
{
    protected Animation anim;
    public string 名称 = "基础攻击";
    public float 伤害;
    public float 击退;
    /// <summary>
    /// This is an offset in local space, turned into a world point through transform.TransformPoint
    /// wherever it is used.
    /// </summary>
    public Vector2 发射位置;
    public float 射程;
    public float 发射角度;
    public Color 颜色 = Color.yellow;
    public GameObject 攻击特效;
    public GameObject 击中特效;
    public AudioClip 攻击音效;
    public UnityEvent<GameObject> 当攻击时;
    public UnityEvent<GameObject, List<命中数据>> 当攻击命中时;
    public UnityEvent<GameObject, 命中数据> 当击杀目标时;

    protected 战斗 战斗;
    protected 状态图 状态图;
    public Vector2 发射方向
    {
        get
        {
            // This is a unit vector from an angle in degrees: 0 gives (1, 0), and 90 gives (0, 1).
            return new Vector2(Mathf.Cos(发射角度 * Mathf.Deg2Rad), Mathf.Sin(发射角度 * Mathf.Deg2Rad));
        }
    }
    public float 获取伤害()
    {
        // The base damage is scaled by the controller's shared multiplier, so changing that
        // modifier affects every attack method on the object.
        return 伤害 * 战斗.伤害修改器.获取值();
    }
    public float 获取击退()
    {
        return 击退;
    }
    public void 攻击()
    {
        // The request goes through the state graph, so it is ignored while a busy state is active.
        战斗.状态图.触发事件("攻击-" + 名称);
    }
    public void 播放攻击音效()
    {
        // An AudioSource is added the first time one is needed and then reused.
        if (!GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
        if (攻击音效)
        {
            GetComponent<AudioSource>().PlayOneShot(攻击音效);
        }
    }
    public virtual void 触发攻击()
    {
        // The attack named 基础攻击 plays the clip "攻击"; every other attack plays "攻击-" plus its name.
        anim.Stop();
        if (名称 == "基础攻击")
        {
            anim.Play("攻击");
        }
        else
        {
            anim.Play("攻击-" + 名称);
        }
    }
    public virtual void 攻击效果()
    {
        if (攻击特效)
        {
            Instantiate(攻击特效, transform.TransformPoint(发射位置), Quaternion.identity);
        }
    }

    protected virtual void Start()
    {
        anim = GetComponent<Animation>();
        战斗 = GetComponent<战斗>();
        状态图 = GetComponent<状态图>();

        if (名称 == "基础攻击")
        {
            // Each default-named attack inserts at the front, so if there are several, the last
            // one to run Start ends up in slot 0.
            战斗.攻击方式组.Insert(0, this);
        }
        else
        {
            战斗.攻击方式组.Add(this);
        }
        状态图.添加状态(new 状态("攻击-" + 名称,
            new 状态标签[] { 状态标签.攻击, 状态标签.忙碌 },
            (GameObject 自身) =>
            {
                战斗.当前攻击方式 = this;

                触发攻击();
            },
            (GameObject 自身) =>
            {
                战斗.当前攻击方式 = null;
            }));

        if (GetComponent<移动跳跃>())
        {
            // Adding the attack state to both lists lets the object keep moving and jumping while
            // it attacks.
            GetComponent<移动跳跃>().可移动状态.Add(状态图.获取状态("攻击-" + 名称));
            GetComponent<移动跳跃>().可跳跃状态.Add(状态图.获取状态("攻击-" + 名称));
        }
        状态图.添加事件("攻击-" + 名称, (GameObject 自身) =>
        {
            // Any busy state, such as another attack or death, blocks entry to this state.
            if (状态图.包含状态标签(状态标签.忙碌) == false)
            {
                状态图.切换状态("攻击-" + 名称);
            }
        });
    }

    public virtual List<命中数据> 获取射程内敌人()
    {
        List<命中数据> 命中数据组 = new List<命中数据>();
        // The direction is rotated into world space, so the ray follows the object's facing. The
        // ray is cast up to 射程 units.
        foreach (var 目标 in Physics2D.RaycastAll(transform.TransformPoint(发射位置), transform.TransformDirection(发射方向) * 射程, 射程))
        {
            if (全局.是敌人(gameObject, 目标.collider.gameObject))
            {
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = 目标.collider.gameObject;
                命中数据.命中位置 = 目标.point;
                命中数据.碰撞体 = 目标.collider;

                命中数据组.Add(命中数据);
            }
        }
        return 命中数据组;
    }
    public virtual List<命中数据> 获取射程内可攻击目标()
    {
        List<命中数据> 命中数据组 = new List<命中数据>();
        foreach (var 目标 in Physics2D.RaycastAll(transform.TransformPoint(发射位置), transform.TransformDirection(发射方向) * 射程, 射程))
        {
            // Unlike the enemy query above, this keeps every hit that is not allied.
            if (全局.是队友(gameObject, 目标.collider.gameObject) == false)
            {
                命中数据 命中数据 = new 命中数据();
                命中数据.对象 = 目标.collider.gameObject;
                命中数据.命中位置 = 目标.point;
                命中数据.碰撞体 = 目标.collider;

                命中数据组.Add(命中数据);
            }
        }
        return 命中数据组;
    }
    public virtual void 范围显示()
    {
        // The ray is drawn only in the editor while not playing, and it is called from
        // OnDrawGizmos.
        if (!Application.isPlaying)
        {
            Debug.DrawRay(transform.TransformPoint(发射位置), transform.TransformDirection(发射方向) * 射程, 颜色);
        }
    }
    private void OnDrawGizmos()
    {
        范围显示();
    }
}
