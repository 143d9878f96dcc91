/*
 * Every frame, kills the previous tween and starts a new DOMove of 延迟时间 seconds toward the target
 * at z -10, so the camera eases after it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class 摄像机跟随 : MonoBehaviour
{
    public GameObject 跟随对象;
    public float 延迟时间;
    private Tween tween;
    private void Update()
    {
        if (!跟随对象)
        {
            return;
        }

        if (tween != null)
        {
            tween.Kill();
        }
        Vector3 position = 跟随对象.transform.position;//位置是目标的
        position.z = -10;//z坐标恒定

        tween = transform.DOMove(position, 延迟时间);//设定补间动画
    }
}
