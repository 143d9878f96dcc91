/*
 * Character selection over 全局.可选人物. 选择人物 fills the portrait, texts and four 评分条 from the chosen
 * 人物信息, and the next and previous methods step the index through it. 开始游戏 passes the chosen entry
 * to 全局.开始游戏 and hides the screen.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 人物选择界面 : MonoBehaviour
{
    public int 当前选择的人物下标 = 0;

    public void 选择人物(int 下标)
    {
        // Out-of-range indexes are ignored, so stepping past either end keeps the current
        // selection instead of wrapping.
        if (下标 < 全局.可选人物.Count && 下标 >= 0)
        {
            当前选择的人物下标 = 下标;
            人物信息 信息 = 全局.可选人物[下标];
            transform.Find("头像/头像").GetComponent<Image>().sprite = 信息.头像;
            transform.Find("名称").GetComponent<TMP_Text>().text = 信息.名称;
            transform.Find("大图").GetComponent<Image>().sprite = 信息.大图;
            transform.Find("特点").GetComponent<TMP_Text>().text = 信息.特点描述;
            transform.Find("介绍").GetComponent<TMP_Text>().text = 信息.人物介绍;

            // Every grade is clamped to 1–6 to fit 评分条. For example, 最大生命值 1000 gives 1000/400+1 =
            // 3.
            int 生命评分 = Mathf.Clamp((int)信息.人物.GetComponent<生命>().最大生命值 / 400 + 1, 1, 6);
            // Damage per length of the 攻击 clip: 伤害 90 over a 1 s clip gives 90/45+1 = 3.
            int 输出评分 = Mathf.Clamp((int)(信息.人物.GetComponent<攻击方式>().伤害 / 信息.人物.GetComponent<Animation>()["攻击"].length) / 45 + 1, 1, 6);
            // A 射程 of 4 gives floor(4/1.5)+1 = 3; 移动速度 is graded the same way with 1.15.
            int 射程评分 = Mathf.Clamp(Mathf.FloorToInt(信息.人物.GetComponent<攻击方式>().射程 / 1.5f) + 1, 1, 6);
            int 速度评分 = Mathf.Clamp(Mathf.FloorToInt(信息.人物.GetComponent<移动跳跃>().移动速度 / 1.15f) + 1, 1, 6);

            transform.Find("属性评分条-生命").GetComponent<评分条>().评分 = 生命评分;
            transform.Find("属性评分条-输出").GetComponent<评分条>().评分 = 输出评分;
            transform.Find("属性评分条-射程").GetComponent<评分条>().评分 = 射程评分;
            transform.Find("属性评分条-速度").GetComponent<评分条>().评分 = 速度评分;
        }
    }

    public void 选择下一个人物()
    {
        选择人物(当前选择的人物下标 + 1);
    }
    public void 选择上一个人物()
    {
        选择人物(当前选择的人物下标 - 1);
    }

    public void 开始游戏()
    {
        全局.开始游戏(全局.可选人物[当前选择的人物下标]);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the first character on load; with an empty list nothing is filled in.
    /// </summary>
    void Start()
    {
        选择人物(0);
    }
}
