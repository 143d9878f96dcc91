/*
 * Ground fire that first grows in from zero height. It then snaps onto a flammable 地块 below it, or
 * destroys itself if there is no flammable ground, if another fire is already there, or if either
 * side lacks ground. Seven seconds later it tries to spawn copies half a unit to each side.
 * Characters touching its trigger are kept in a list, and each physics step adds burn value to
 * each of them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SL.Wait;

public class 地火 : MonoBehaviour
{
    public float 每秒增加燃烧值;
    private void Start()
    {
        // From() makes the tween run from Y scale 0 up to the current scale over 1 second.
        transform.DOScaleY(0, 1).From();//生成动画

        // The ray starts half a unit above and is 1 long, so it covers half a unit above to half a
        // unit below the fire.
        var hits = Physics2D.RaycastAll((Vector2)transform.position + Vector2.up * 0.5f, Vector2.down, 1);
        bool canBurn = false;
        bool repeat = false;
        foreach (var hit in hits)//检测位置是否正确
        {
            if (hit.collider.GetComponent<地块>() && hit.collider.GetComponent<地块>().可燃烧)
            {
                canBurn = true;
                var local = hit.transform.InverseTransformPoint(transform.position);//计算出相对位置
                // Example: a local x of 1.3 becomes 2.6, rounds to 3, then halves to 1.5. A local
                // y of 0 puts the fire at the block's origin height.
                var newLocal = new Vector2(Mathf.Round(local.x * 2) / 2, 0);//将相对位置x轴舍入到0.5
                var newWorld = hit.transform.TransformPoint(newLocal);
                transform.position = newWorld;//将位置恢复为世界坐标
            }
            if (hit.collider.GetComponent<地火>() && hit.transform.gameObject != gameObject)
            {
                repeat = true;
            }
        }
        // Ground is checked 0.2 to each side, so a fire needs flammable ground under both edges.
        // Destroy takes effect at the end of the frame, so the spread timer below is still
        // scheduled.
        if ((!canBurn || repeat || !检测地面(0.2f) || !检测地面(-0.2f)))//如果不符合条件
        {
            Destroy(gameObject);//销毁自己
        }

        Wait.Seconds(7, () =>
        {
            // Unity's overloaded == makes a destroyed component equal null, so a fire removed in
            // the meantime does not spread.
            if (this != null)
            {
                蔓延(-0.5f);
                蔓延(0.5f);
            }
        }).Start();//7秒后向左右蔓延
    }
    private bool 检测地面(float 偏移X坐标)
    {
        // The ray starts 0.1 above the offset point and is 0.25 long, so it reaches 0.15 below it.
        RaycastHit2D[] hits = Physics2D.RaycastAll((Vector2)transform.position + Vector2.right * 偏移X坐标 + Vector2.up * 0.1f, Vector2.down, 0.25f);
        bool canBurn = false;
        foreach (var hit in hits)//检测位置是否正确
        {
            if (hit.collider.GetComponent<地块>() && hit.collider.GetComponent<地块>().可燃烧)
            {
                canBurn = true;
            }
        }
        return canBurn;
    }
    private void 蔓延(float 偏移X坐标)
    {
        var hits = Physics2D.RaycastAll((Vector2)(transform.position + Vector3.right * 偏移X坐标 + Vector3.up * 0.1f), Vector2.down, 0.2f);
        bool canBurn = false;
        bool repeat = false;
        foreach (var hit in hits)//检测是否适宜蔓延
        {
            if (hit.collider.GetComponent<地块>() && hit.collider.GetComponent<地块>().可燃烧)
            {
                canBurn = true;
            }
            if (hit.collider.GetComponent<地火>())
            {
                repeat = true;
            }
        }
        if (canBurn && !repeat)
        {
            // The new fire runs its own Start checks and may destroy itself; if it survives, it
            // repeats the spread 7 seconds later.
            Instantiate(Resources.Load<GameObject>("地火"), transform.position + Vector3.right * 偏移X坐标, Quaternion.identity);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        碰撞到的角色.Add(collision.gameObject);
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        碰撞到的角色.Remove(collision.gameObject);
    }
    private List<GameObject> 碰撞到的角色 = new List<GameObject>();
    private void FixedUpdate()
    {
        // ToArray iterates over a copy, so Remove inside the loop does not break enumeration. The
        // local gameObject hides the component's own property.
        foreach (GameObject gameObject in 碰撞到的角色.ToArray())
        {
            if (gameObject != null)
            {
                // The third argument is three times the per-second rate, which is three seconds'
                // worth of burn.
                全局.增加燃烧值(gameObject, 每秒增加燃烧值 * Time.fixedDeltaTime, 每秒增加燃烧值 * 3);
            }
            else
            {
                // An object destroyed while inside the trigger never sends OnTriggerExit2D, so it
                // is pruned here instead.
                碰撞到的角色.Remove(gameObject);
            }
        }
    }
}
