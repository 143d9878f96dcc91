/*
 * Draws a wire box of 大小 at local offset 偏移 as a gizmo.
 */
using UnityEngine;

public class 范围查看 : MonoBehaviour
{
    public Vector2 大小;
    public Vector2 偏移;
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.TransformPoint(偏移), 大小);
    }
}
