/*
 * Marks which 阵营 an object belongs to.
 */
using UnityEngine;

public class 阵营对象 : MonoBehaviour
{
    public 阵营 所属阵营;
}
