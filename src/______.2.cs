/*
 * Deactivates its GameObject at Start unless the current device type is listed in 显示设备; an empty
 * list hides it on every device.
 */
using System.Collections.Generic;
using UnityEngine;

public class 指定设备显示 : MonoBehaviour
{
    public List<DeviceType> 显示设备;

    void Start()
    {
        if (!显示设备.Contains(SystemInfo.deviceType))
        {
            gameObject.SetActive(false);
        }
    }
}
