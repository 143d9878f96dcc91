/*
 * Holds one public integer, 等级, with no behaviour of its own.
 */
using UnityEngine;

public class 怪物等级 : MonoBehaviour
{
    public int 等级;
}
