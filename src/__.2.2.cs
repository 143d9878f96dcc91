/*
 * Component carrying a single 可燃烧 flag set per tile in the inspector.
 */
using UnityEngine;

public class 地块 : MonoBehaviour
{
  public bool 可燃烧;
}
