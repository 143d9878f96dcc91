/*
 * Shows a 1–6 grade as a letter, a colour and a fill fraction on three named children. Start
 * caches the children, and Update copies 属性名称 and 评分 into them every frame, so other code only
 * needs to set the fields. OnDrawGizmos repeats the lookups to preview the bar in the editor when
 * not playing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 评分条 : MonoBehaviour
{
    public string 属性名称;
    [Range(1, 6)]
    public int 评分 = 1;

    TMP_Text 属性名称文本;
    TMP_Text 评分文本;
    Image 评分条图像;

    /// <summary>
    /// Both arrays are indexed by 评分, so slot 0 is a placeholder and a grade outside 0–6 throws.
    /// </summary>
    string[] 评分字母 = { "", "E", "D", "C", "B", "A", "S" };
    Color[] 评分颜色 = { new Color(), Color.HSVToRGB(0, 0, 1), Color.HSVToRGB(1.0f/3.0f, 1, 1), Color.HSVToRGB(7.0f/12.0f, 1, 1), Color.HSVToRGB(3.0f/4.0f, 1, 1), Color.HSVToRGB(1.0f/12.0f, 1, 1), Color.HSVToRGB(0.0f/12.0f, 1, 1) };

    private void Start()
    {
        属性名称文本 = transform.Find("属性名称").GetComponent<TMP_Text>();
        评分文本 = transform.Find("评分").GetComponent<TMP_Text>();
        评分条图像 = transform.Find("评分条").GetComponent<Image>();
    }

    void Update()
    {
        属性名称文本.text = 属性名称;
        评分文本.text = 评分字母[评分];
        评分文本.color = 评分颜色[评分];
        // A 评分 of 3 fills 3/6 = 0.5 of the bar.
        评分条图像.fillAmount = 评分 / 6.0f;
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            transform.Find("属性名称").GetComponent<TMP_Text>().text = 属性名称;
            transform.Find("评分").GetComponent<TMP_Text>().text = 评分字母[评分];
            transform.Find("评分").GetComponent<TMP_Text>().color = 评分颜色[评分];
            transform.Find("评分条").GetComponent<Image>().fillAmount = 评分 / 6.0f;
        }
    }
}
