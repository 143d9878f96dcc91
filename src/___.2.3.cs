/*
 * Spawns the 弓箭手龙卷风 prefab at this object's pose and sets its 每秒伤害 from this object's own damage.
 * Start registers a 75-energy skill; only its second callback acts, restarting the animation on
 * "飓风卷".
 */
using UnityEngine;
using SL.Wait;


public class 弓箭手 : MonoBehaviour
{
    public void 发射龙卷风()
    {
        GameObject 龙卷风 = Instantiate(
            Resources.Load<GameObject>("弓箭手龙卷风"),
            transform.position,
            transform.rotation);

        // The value is 30% of 获取伤害, so a result of 100 gives 30.
        龙卷风.GetComponent<龙卷风>().每秒伤害 = GetComponent<攻击方式>().获取伤害() * 0.3f;
    }


    private void Start()
    {
        GetComponent<角色技能>().添加技能(new 技能(
            "飓风卷",
            能量消耗: 75,
            (GameObject 自身) =>
            {
                // 持续
            },
            (GameObject 自身) =>
            {
                // 启动
                GetComponent<Animation>().Stop();
                GetComponent<Animation>().Play("飓风卷");
            },
            (GameObject 自身) =>
            {
                // 结束
            }
            ));
    }

}
