/*
 * Drives a bar with two child Images. 填充 jumps to the new fraction at once, while 过渡 tweens to it
 * over 过渡时间, so the gap between them shows the latest change.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 属性条 : MonoBehaviour
{
    public float 过渡时间;

    [Range(0, 1)]
    private float 值;

    public void 设置值(float 值)
    {
        this.值 = 值;
        transform.Find("填充").GetComponent<Image>().fillAmount = 值;
        transform.Find("过渡").GetComponent<Image>().DOFillAmount(值, 过渡时间);
    }

    public float 获取值()
    {
        return 值;
    }
}
