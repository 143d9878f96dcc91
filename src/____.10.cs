/*
 * Pushes the shooter backward with recoil and holds its speed at 0 until 0.67 s after the latest
 * shot. The skill fires six projectiles at rising speeds. Each hit spawns a firework effect that
 * splashes damage onto nearby non-teammates not yet hit and adds burn to every nearby
 * non-teammate. 炮热量 decays toward 0.
 */
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SL.Wait;
using System.Collections.Generic;
using UnityEngine;
using static SL.Wait.Wait;

public class 烟花炮手 : MonoBehaviour
{
    public float 后坐力;
    public float 技能后坐力;
    const float 最大炮热量 = 100;
    const float 炮热量减少速度 = 20;//单位为格/秒
    public float 炮热量;
    直射攻击 直射攻击;
    Wait 后坐力Wait;

    public void 加后坐力(float 后坐力)
    {
        // Local left is rotated to world space, so the push points opposite the facing. Its size
        // equals the given value.
        GetComponent<Rigidbody2D>().AddForce(transform.TransformDirection(Vector2.left) * 后坐力);
        GetComponent<移动跳跃>().移动速度修改器.设置值("后坐力", 0);
        // The "后坐力" speed entry of 0 is removed 0.67 s after the latest shot; a new shot stops
        // the earlier timer.
        后坐力Wait?.Stop();
        后坐力Wait = Wait.Seconds(0.67f, () =>
        {
            GetComponent<移动跳跃>().移动速度修改器.移除值("后坐力");
        }).Start();
    }
    public void 加后坐力_普攻()
    {
        加后坐力(后坐力);
    }
    public void 加后坐力_技能()
    {
        加后坐力(技能后坐力);
    }
    public void 技能攻击效果()
    {
        // i = 0..5 gives speeds 4.5, 5.1, 5.7, 6.3, 6.9 and 7.5. All six share a start point and
        // angle, so they separate only by speed.
        for (int i = 0; i < 6; i++)
        {
            // The z angle comes from Atan2 of the world launch direction. For example, a direction
            // of (0,1) gives 90°.
            GameObject 投掷物 = Instantiate(直射攻击.投掷物, transform.TransformPoint(直射攻击.发射位置), Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(transform.TransformDirection(直射攻击.发射方向).y, transform.TransformDirection(直射攻击.发射方向).x) * Mathf.Rad2Deg)));
            投掷物.GetComponent<直线投掷物>().射程 = 直射攻击.射程;
            投掷物.GetComponent<直线投掷物>().穿透个数 = 直射攻击.穿透个数;
            投掷物.GetComponent<投掷物>().速度 = 4.5f + i * 0.6f;
            投掷物.GetComponent<投掷物>().发射者 = gameObject;
            投掷物.GetComponent<投掷物>().伤害 = 直射攻击.获取伤害();
            投掷物.GetComponent<投掷物>().击退 = 直射攻击.击退;
            投掷物.GetComponent<投掷物>().击中特效 = 直射攻击.击中特效;
            // The hit and kill handlers come from the 战斗 component for 直射攻击, so these shots report
            // like normal attacks.
            投掷物.GetComponent<投掷物>().当攻击命中时 = GetComponent<战斗>().获取攻击命中事件(直射攻击);
            投掷物.GetComponent<投掷物>().当击杀目标时 = GetComponent<战斗>().获取击杀目标事件(直射攻击);
        }
    }
    void Start()
    {
        直射攻击 = GetComponent<直射攻击>();
        GetComponent<攻击方式>().当攻击命中时.AddListener((自身, 命中目标组) =>
        {
            // The first hit's position is the centre for both the effect and the 1.25 radius
            // splash.
            if (命中目标组.Count > 0)
            {
                Instantiate(Resources.Load<GameObject>("烟花特效"), 命中目标组[0].命中位置, Quaternion.identity);

                Collider2D[] 打中目标 = Physics2D.OverlapCircleAll(命中目标组[0].命中位置, 1.25f);
                List<命中数据> 命中目标列表 = new List<命中数据>();
                foreach (Collider2D col in 打中目标)
                {
                    // Objects already in 命中目标组 are left out of the splash list so they do not take
                    // damage twice.
                    bool 已经命中 = false;
                    foreach (命中数据 数据 in 命中目标组)
                    {
                        if (数据.对象 == col.gameObject)
                        {
                            已经命中 = true;
                        }
                    }
                    if (!全局.是队友(gameObject, col.gameObject) && !已经命中)
                    {
                        命中目标列表.Add(new 命中数据
                        {
                            对象 = col.gameObject,
                            命中位置 = col.bounds.ClosestPoint(命中目标组[0].命中位置),
                            碰撞体 = col
                        });
                    }
                    // Burn is checked separately from 已经命中, so directly hit targets inside the
                    // radius also get 增加燃烧值(15, 30).
                    if (!全局.是队友(gameObject, col.gameObject))
                    {
                        全局.增加燃烧值(col.gameObject, 15, 30);
                    }
                }
                全局.触发攻击效果(gameObject, 命中目标列表,
                    GetComponent<攻击方式>().获取伤害(),
                    GetComponent<攻击方式>().获取击退(),
                    null, null, null);
            }
        });

        GetComponent<角色技能>().添加技能(new 技能("烟花齐放",
            能量消耗: 75,
            update效果: (自身) => { },
            当开始释放时: (自身) =>
            {
                // Stopping first makes the skill animation start from its beginning even if
                // another clip was playing.
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("烟花齐放");
            },
            当结束释放时: (自身) => { })
        );
    }
    void FixedUpdate()
    {
        // At 20 per second a full 100 reaches 0 in 5 s.
        炮热量 = Mathf.Max(炮热量 - Time.fixedDeltaTime * 炮热量减少速度, 0);
    }
}
