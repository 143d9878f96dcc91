/*
 * Holds a skill's name, its energy cost and three optional callbacks that take a GameObject: a
 * per-update effect, one for cast start and one for cast end. The constructor only stores these
 * values.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class 技能
{
    public string 名称;
    public UnityAction<GameObject> update效果;
    public UnityAction<GameObject> 当开始释放时;
    public UnityAction<GameObject> 当结束释放时;
    public float 能量消耗;
    public 技能(string 名称, float 能量消耗, UnityAction<GameObject>? update效果 = null, UnityAction<GameObject>? 当开始释放时 = null, UnityAction<GameObject> 当结束释放时 = null)
    {
        this.名称 = 名称;
        this.update效果 = update效果;
        this.当开始释放时 = 当开始释放时;
        this.当结束释放时 = 当结束释放时;
        this.能量消耗 = 能量消耗;
    }
}
