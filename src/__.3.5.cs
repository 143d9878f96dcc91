/*
 * Keeps a non-negative amount that other code raises up to a cap or lowers toward zero. Start
 * spawns an effect loaded from Resources as a child and starts an endless coroutine. While the
 * amount is positive, the coroutine shows the effect and applies the amount as damage every 0.5
 * seconds; otherwise it hides the effect and waits one physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 燃烧 : MonoBehaviour
{
    public float 燃烧值;

    生命 生命;
    GameObject 特效;
    private const float 伤害间隔 = 0.5f;

    public float 增加燃烧值(float 值, float 最大值)
    {
        var 上个燃烧值 = 燃烧值;
        // The outer Max means a cap below the current value leaves it unchanged. For example, 3 +
        // 5 with a cap of 6 gives 6 and returns 3.
        燃烧值 = Mathf.Max(Mathf.Min(燃烧值 + 值, 最大值), 燃烧值);
        return 燃烧值 - 上个燃烧值;
    }

    public float 减少燃烧值(float 值)
    {
        var 上个燃烧值 = 燃烧值;
        // The value floors at zero, so the return value is only the amount actually removed.
        燃烧值 = Mathf.Max(燃烧值 - 值, 0);

        return 上个燃烧值 - 燃烧值;
    }

    void Start()
    {
        生命 = GetComponent<生命>();
        特效 = Instantiate(Resources.Load<GameObject>("燃烧特效"), transform);
        特效.transform.localPosition = Vector3.zero;
        StartCoroutine(燃烧伤害());
    }

    IEnumerator 燃烧伤害()
    {
        while (true)
        {
            if (燃烧值 > 0)
            {
                特效.SetActive(true);
                yield return new WaitForSeconds(伤害间隔);
                // The damage is read after the wait, so it uses whatever the amount is at that
                // moment, and it has no attacker.
                生命.造成伤害(燃烧值, null);
            }
            else
            {
                特效.SetActive(false);
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
