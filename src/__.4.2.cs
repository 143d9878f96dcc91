/*
 * Holds one full sprite and four sloped sprite variants, all assigned in the Inspector.
 */
using UnityEngine;

public class 斜面 : MonoBehaviour
{
    public Sprite 完整贴图;
    public Sprite 左上斜贴图;
    public Sprite 右上斜贴图;
    public Sprite 左下斜贴图;
    public Sprite 右下斜贴图;
}
