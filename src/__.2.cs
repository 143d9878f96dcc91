/*
 * Reads and replaces the sprite of the Image on the child named 头像, looking that child up again on
 * every call.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 头像 : MonoBehaviour
{
    public Sprite 获取头像()
    {
        return transform.Find("头像").GetComponent<Image>().sprite;
    }

    public void 设置头像(Sprite 图片)
    {
        transform.Find("头像").GetComponent<Image>().sprite = 图片;
    }
}
