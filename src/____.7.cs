/*
 * Destroys its own GameObject 持续时间 seconds after Start, through a Wait.Seconds timer.
 */
using SL.Wait;
using UnityEngine;

public class 自动销毁 : MonoBehaviour
{
    public float 持续时间;

    private void Start()
    {
        Wait.Seconds(持续时间, () => { Destroy(gameObject); }).Start();
    }
}
