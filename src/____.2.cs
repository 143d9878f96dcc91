/*
 * Registers itself as 全局.游玩界面 on Start and caches the 头像 component on its child of that name.
 */
using UnityEngine;

public class 游玩界面 : MonoBehaviour
{
    public 头像 头像;

    private void Start()
    {
        全局.游玩界面 = this;
        头像 = transform.Find("头像").GetComponent<头像>();
    }
}
