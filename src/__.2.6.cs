/*
 * Holds one public float value, with no behavior of its own.
 */
using UnityEngine;

public class 潮湿 : MonoBehaviour
{
    public float 潮湿值;
}
