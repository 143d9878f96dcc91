/*
 * Spawns a speech bubble at a local offset, sized from the text length. It replaces the previous
 * bubble and is destroyed after 3 s. Update moves the live bubble to follow the owner.
 */
using AYellowpaper.SerializedCollections;
using DG.Tweening;
using SL.Wait;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SL.Wait.Wait;

public class 台词 : MonoBehaviour
{
    const int 每行字数 = 10;
    public SerializedDictionary<触发时机, string> 台词组;
    public Color 气泡颜色 = Color.white;
    public Vector2 台词位置;
    GameObject 台词物体;
    public enum 触发时机
    {
        吃饱,
        饥饿,
        开始战斗,
        生命值低,
    }
    public void 触发台词(触发时机 时机)
    {
        // A 时机 with no entry in 台词组 is ignored.
        if (台词组.ContainsKey(时机))
        {
            说话(台词组[时机]);
        }
    }
    public GameObject 说话(string 内容)
    {
        GameObject 台词 = Instantiate(Resources.Load<GameObject>("台词"), transform.TransformPoint(台词位置), Quaternion.identity);
        // Width is 60 plus 20 per character, counting at most 10 characters. For example, 25
        // characters give 260.
        台词.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 60 + Mathf.Min(内容.Length, 每行字数) * 20);
        // For example, 25 characters give 3 rows and height 120. Exactly 10 characters already
        // give 2 rows.
        int 行数 = 内容.Length / 每行字数 + 1;
        台词.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 30 + 行数 * 30);
        台词.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.25f).From();
        台词.transform.Find("文本").GetComponent<TMP_Text>().text = 内容;
        台词.transform.Find("气泡").GetComponent<Image>().color = 气泡颜色;

        if (台词物体)
        {
            Destroy(台词物体);
        }
        台词物体 = 台词;

        Destroy(台词, 3);
        return 台词;
    }
    void Update()
    {
        if(台词物体)
        {
            台词物体.transform.position = transform.TransformPoint(台词位置);
        }
    }
}
