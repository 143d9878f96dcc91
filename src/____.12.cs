/*
 * Handles walking, multi-jumps, ground checks, facing and water slowdown for a character driven by
 * a state graph. Each fixed step turns 移动方向 into a 开始移动 or 停止移动 event, which switches between the
 * 移动 and idle states unless a 忙碌 state is active. Movement is then applied only while the current
 * state is in 可移动状态. 移动函数 and 跳跃函数 can replace the default movement and jump. Trigger callbacks
 * keep this object registered in the 碰撞组 of each overlapping 水域.
 */
using System.Collections.Generic;
using UnityEngine;
using SL.BetterUnity;
using UnityEngine.Events;
using SL.Wait;

public class 移动跳跃 : 状态组件
{
    public Vector2 移动方向 //由于用了set，才能获得自动归一化的效果。让移动函数可以通过自身从方向计算得到图像的移动。
    {
        get { return _移动方向; }
        set { _移动方向 = value.normalized; }
    }

    public float 移动速度;
    public float 跳跃高度;
    public int 可跳跃段数 = 2;

    [HideInInspector] public List<状态> 可移动状态 = new List<状态>(); //移动函数只有在参与者处于可移动状态时生效。
    [HideInInspector] public List<状态> 可跳跃状态 = new List<状态>(); //跳跃函数只有在参与者处于可跳跃状态时生效。

    private List<GameObject> 碰撞到的水域组 = new List<GameObject>();

    private int 剩余跳跃段数;
    private Vector2 _移动方向; //例如设置为(0, -1)则向下移动，(1, 1)则向右上移动

    [HideInInspector] public 乘法修改器 移动速度修改器 = new 乘法修改器();

    public UnityAction<GameObject> 移动函数; //根据移动方向向量，改变物体的位置
    public UnityAction<GameObject> 跳跃函数; //给刚体赋予Y轴正方向的速度

    public string 移动动画 = "移动";

    private Rigidbody2D rigidbody2D1;
    private Animation animation;



    public void 默认移动函数(GameObject 自身)
    {
        if (移动方向.x != 0)
            transform.position = transform.TransformPoint((Vector2.right * 获取移动速度() * (移动方向.x > 0 ? 1 : -1)) * Time.fixedDeltaTime);
    }

    public void 默认跳跃函数(GameObject 自身)
    {
        void 触发跳跃()
        {
            // The speed √(−2·g·h) reaches 跳跃高度 at the top of the jump; with gravity −9.81 and a
            // height of 2 it is about 6.26.
            rigidbody2D1.velocity = new Vector2(rigidbody2D1.velocity.x, Mathf.Sqrt(-2 * Physics2D.gravity.y * 跳跃高度));
        }
        // A jump from the ground spends no charge. FixedUpdate refills the charges to 可跳跃段数 − 1
        // while grounded, so the default of 2 allows one jump in the air.
        if (在地面上())
            触发跳跃();
        else if (剩余跳跃段数 > 0)
        {
            剩余跳跃段数--;
            触发跳跃();
        }
    }

    public float 获取移动速度()
    {
        return 移动速度 * 移动速度修改器.获取值();
    }

    public void 开始移动()
    {
        开始移动(Vector2.right);
    }

    public void 开始移动(Vector2 方向)
    {
        移动方向 = 方向;
    }

    public void 停止移动()
    {
        移动方向 = Vector2.zero;
    }

    public bool 在地面上() //使用碰撞体周围一个很薄的射线进行检测。
    {
        foreach (RaycastHit2D r in Physics2D.RaycastAll(transform.position, Vector2.down, 0.1f))
            if (r.transform.gameObject != gameObject && !r.collider.isTrigger)
                return true;
        return false;
    }

    public bool 在方块上() //使用碰撞体周围一个很薄的射线进行检测。
    {
        foreach (RaycastHit2D r in Physics2D.RaycastAll(transform.position, Vector2.down, 0.1f))
            if (r.transform.gameObject != gameObject && !r.collider.isTrigger && r.collider.GetComponent<方块>())
                return true;
        return false;
    }

    public void 转向()
    {
        // A Y rotation within 1° of 180 counts as facing left and turns the object right; any
        // other rotation turns it left.
        if (Vector3.Distance(transform.eulerAngles, new Vector3(0, 180, 0)) < 1)
            转向(朝向.右);
        else
            转向(朝向.左);
    }

    public void 转向(朝向 朝向)
    {
        if (状态图.当前状态 != null)
            if (状态图.当前状态.名称 == "idle" || 状态图.当前状态.名称 == "移动")
            {
                if (朝向 == 朝向.左)
                    transform.rotation = Quaternion.Euler(0, 180, 0);
                else if (朝向 == 朝向.右)
                    transform.rotation = Quaternion.Euler(0, 0, 0);
            }
    }

    public 朝向 获取到对象的朝向(GameObject 对象)
    {
        if (transform.position.x > 对象.transform.position.x)
            return 朝向.左;
        else
            return 朝向.右;
    }


    public void 面对(GameObject 对象)
    {
        转向(获取到对象的朝向(对象));
    }


    public void 背对(GameObject 对象)
    {
        // Negating the integer flips the facing, which works only if 左 and 右 have opposite integer
        // values.
        转向((朝向)((int)获取到对象的朝向(对象) * -1));
    }


    protected override void Start()
    {
        base.Start();
        rigidbody2D1 = GetComponent<Rigidbody2D>();
        animation = GetComponent<Animation>();
        状态图.添加状态(
            new 状态(
                "移动",
                new 状态标签[] { 状态标签.移动 },
                当切入时 : (_) =>
                {
                    animation.Stop();
                    animation.Play(移动动画);
                },
                update : (_) =>
                {
                    if (!animation.IsPlaying(移动动画))
                    {
                        animation.Stop();
                        animation.Play(移动动画);
                    }
                }
            ));
        可移动状态.Add(状态图.获取状态("移动"));
        可跳跃状态.Add(状态图.获取状态("移动"));
        状态图.添加事件(
            "开始移动",
            (_) =>
            {
                if (!状态图.包含状态标签(状态标签.忙碌))
                    状态图.切换状态("移动");
            }
         );
        状态图.添加事件(
            "停止移动",
            (_) =>
            {
                if (状态图.当前状态 != null && 状态图.当前状态.名称 == "移动")
                    状态图.切换状态("idle");
            }
         );
    }

    public void 跳跃()
    {
        if (!状态图.包含状态标签(状态标签.忙碌))
            (跳跃函数 ?? 默认跳跃函数)(gameObject);
    }

    void FixedUpdate()
    {
        if (移动方向 == Vector2.zero)
            状态图.触发事件("停止移动");
        else
            状态图.触发事件("开始移动");

        // While the object touches any water, its speed is halved and 全局.增加潮湿值 is called every
        // fixed step.
        if (碰撞到的水域组.Count > 0)
        {
            移动速度修改器.设置值("水域", 0.5f);
            全局.增加潮湿值(gameObject, 1, 1);
        }
        else 移动速度修改器.移除值("水域");

        if (在地面上())
            剩余跳跃段数 = 可跳跃段数 - 1;

        if (可移动状态.Contains(状态图.当前状态))
            (移动函数 ?? 默认移动函数)(gameObject);
    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<水域>())
        {
            碰撞到的水域组.Add(collision.gameObject);
            collision.GetComponent<水域>().碰撞组.Add(gameObject);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        碰撞到的水域组.Remove(collision.gameObject);
        if (collision.GetComponent<水域>())
            collision.GetComponent<水域>().碰撞组.Remove(gameObject);
    }
}
