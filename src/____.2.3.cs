/*
 * Reports presses and releases of this UI element as true and false for its 输入类型 to 玩家输入.设置手机输入.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class 手机输入 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public 输入类型 输入类型;
    public void OnPointerDown(PointerEventData eventData)
    {
        玩家输入.设置手机输入(输入类型, true);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        玩家输入.设置手机输入(输入类型, false);
    }
}
