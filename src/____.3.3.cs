/*
 * Gives the character a timed flight mode and an optional moon spawn. The skill "极寒幻月" sets a
 * 12-second flight timer. 设置飞行剩余时间 clamps the timer and calls 开始飞行 or 结束飞行 only when it crosses
 * zero, and FixedUpdate counts it down. 开始飞行 replaces the 移动跳跃 movement and jump functions, turns
 * off gravity, and swaps the 直射攻击 projectile, pierce and range. It also adds a freeze listener and
 * tweens the "模型/坐月" child and its light in. 结束飞行 reverses these using values Start cached before
 * zeroing the light.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class 月亮女孩 : MonoBehaviour
{
    public float 幻月创建范围;
    public GameObject 技能投掷物;

    private 移动跳跃 移动跳跃;
    private GameObject 普攻投掷物;
    private float 普攻射程;
    private float 坐月光源半径;
    private float 飞行剩余时间;

    private void 创建幻月()
    {
        const float 幻月高度 = 2;
        // The default spawn is 2 above this object. The first non-teammate returned by the ray
        // replaces it, and the loop then stops.
        Vector2 范围内的敌人位置 = transform.position + Vector3.up * 幻月高度;
        foreach(RaycastHit2D j in Physics2D.RaycastAll(
            transform.TransformPoint(Vector3.up * 0.675f),
            transform.TransformDirection(Vector2.right),
            幻月创建范围))
        {
            if (全局.是队友(gameObject, j.collider.gameObject) == false)
            {
                范围内的敌人位置 = j.collider.transform.position + Vector3.up * 幻月高度;
                break;
            }
        }
        Instantiate(
            Resources.Load<GameObject>("月亮女孩-幻月"),
            范围内的敌人位置,
            Quaternion.identity);
    }

    private void 技能当攻击命中时(GameObject 自身, List<命中数据> 命中目标组)
    {
        foreach(var 目标 in 命中目标组)
        {
            // Entries whose object is null or destroyed are skipped before freezing.
            if(目标.对象)
            {
                全局.增加冰冻值(目标.对象, 10, 20);
            }
        }
    }

    private void 开始飞行()
    {
        移动跳跃.移动函数 = 飞行移动函数;
        移动跳跃.跳跃函数 = (GameObject 自身) =>
        {

        };
        移动跳跃.移动动画 = "飞行移动";
        // The speed modifier is stored under key "坐月", which 结束飞行 removes by the same key.
        移动跳跃.移动速度修改器.设置值("坐月", 2f);
        GetComponent<Rigidbody2D>().gravityScale = 0;
        // Zeroing velocity together with gravity keeps the character from drifting with leftover
        // fall speed.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<直射攻击>().投掷物 = 技能投掷物;
        // During flight 穿透个数 is -1 and range is 1.5× the cached 普攻射程; 结束飞行 sets 穿透个数 back to 2.
        GetComponent<直射攻击>().穿透个数 = -1;
        GetComponent<直射攻击>().射程 = 普攻射程 * 1.5f;
        GetComponent<攻击方式>().当攻击命中时.AddListener(技能当攻击命中时);
        
        transform.Find("模型/坐月").gameObject.SetActive(true);
        // The scale and the light radius both tween over 0.5 s, from the zero values Start applied
        // up to full scale and the cached 坐月光源半径.
        transform.Find("模型/坐月").DOScale(1, 0.5f);
        DOTween.To(
            () => transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius,
            (float 值) => transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius = 值,
            坐月光源半径,
            0.5f);

    }

    private void 结束飞行()
    {
        移动跳跃.移动函数 = null;
        移动跳跃.跳跃函数 = null;
        移动跳跃.移动动画 = "移动";
        移动跳跃.移动速度修改器.移除值("坐月");
        GetComponent<Rigidbody2D>().gravityScale = 1;
        GetComponent<直射攻击>().投掷物 = 普攻投掷物;
        GetComponent<直射攻击>().穿透个数 = 2;
        GetComponent<直射攻击>().射程 = 普攻射程;
        GetComponent<攻击方式>().当攻击命中时.RemoveListener(技能当攻击命中时);

        // The child is deactivated only after the shrink tween completes, so the fade-out stays
        // visible.
        transform.Find("模型/坐月").DOScale(0, 0.5f).onComplete = () =>
        {
            transform.Find("模型/坐月").gameObject.SetActive(false);
        };
        DOTween.To(
            () => transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius,
            (float 值) => transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius = 值,
            0,
            0.5f);
    }

    private void 设置飞行剩余时间(float 值)
    {
        var 旧值 = 飞行剩余时间;
        飞行剩余时间 = Mathf.Max(值, 0);

        // Start and end run only on a sign change. Recasting with 5 seconds left just sets 12 and
        // does not add the hit listener again.
        if ((飞行剩余时间 > 0) != (旧值 > 0))
        {
            if (飞行剩余时间 > 0)
            {
                开始飞行();
            }
            else
            {
                结束飞行();
            }
        }
    }

    void 飞行移动函数(GameObject 自身)
    {
        // With gravity off, flight moves in local space by 移动方向 × 获取移动速度() × fixedDeltaTime.
        transform.Translate(
            移动跳跃.移动方向 * 移动跳跃.获取移动速度() * Time.fixedDeltaTime,
            Space.Self);
    }

    void Start()
    {
        移动跳跃 = GetComponent<移动跳跃>();
        普攻投掷物 = GetComponent<直射攻击>().投掷物;
        普攻射程 = GetComponent<直射攻击>().射程;
        // The light radius must be read before it is zeroed on the next line, because it is the
        // target that 开始飞行 tweens back to.
        坐月光源半径 = transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius;
        transform.Find("模型/坐月").GetComponent<UnityEngine.Rendering.Universal.Light2D>().pointLightOuterRadius = 0;
        transform.Find("模型/坐月").localScale = Vector3.zero;
        transform.Find("模型/坐月").gameObject.SetActive(false);
        
        GetComponent<角色技能>().添加技能(new 技能(
            "极寒幻月",
            能量消耗: 100,
            (GameObject 自身) =>
            {
                // 持续
            },
            (GameObject 自身) =>
            {
                // 启动
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("极寒幻月");
                设置飞行剩余时间(12);
            },
            (GameObject 自身) =>
            {
                // 结束
            }
            ));
    }

    void FixedUpdate()
    {
        // The setter clamps at 0, so once flight has ended, later steps cause no transition.
        设置飞行剩余时间(飞行剩余时间 - Time.fixedDeltaTime);
    }
}
