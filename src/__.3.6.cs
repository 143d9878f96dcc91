/*
 * Lets an object eat any 食物 within one unit of it. Eating is refused while hunger is above 90;
 * otherwise it restores hunger and a fraction of max life and destroys the food object.
 */
using UnityEngine;

public class 食者 : MonoBehaviour
{
    private 台词 台词;


    public bool 可食用(GameObject 食物)
    {
        return GetComponent<饥饿>()==false || GetComponent<饥饿>().饥饿度 <= 90;
    }


    public void 食用()
    {
        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, 1))
            if (col.GetComponent<食物>())
                触发食用(col.gameObject);
    }


    public void 触发食用(GameObject 食物)
    {
        if (可食用(食物))
        {
            if (GetComponent<饥饿>())
                GetComponent<饥饿>().恢复饥饿度(食物.GetComponent<食物>().饥饿恢复);
            if (GetComponent<生命>())
                GetComponent<生命>().恢复生命(GetComponent<生命>().最大生命值 * 食物.GetComponent<食物>().生命恢复百分比);
            Destroy(食物);
        }
        else
            台词.触发台词(台词.触发时机.吃饱);
    }


    void Start()
    {
        台词 = GetComponent<台词>();
    }
}
