/*
 * Groups start, loop and end clips and adds Animation extensions that register the clips by name
 * and cross-fade in and out over 0.05 s.
 */
using UnityEngine;

[System.Serializable]
public class 过渡动画
{
    public AnimationClip 开始;
    public AnimationClip 循环;
    public AnimationClip 结束;
}


public static class 动画过渡
{
    public static void 切入过渡动画(this Animation animation, 过渡动画 动画)
    {
        if (动画.开始)
        {
            animation.CrossFade(动画.开始.name, 0.05f);
            // The loop clip is queued behind the start clip; without a start clip, the loop is
            // entered directly.
            animation.CrossFadeQueued(动画.循环.name, 0.05f);
        }
        else
            animation.CrossFade(动画.循环.name, 0.05f);
    }


    public static void 切出过渡动画(this Animation animation, 过渡动画 动画)
    {
        animation.CrossFade(动画.结束.name, 0.05f);
    }


    public static void 添加过渡动画(this Animation animation, 过渡动画 动画)
    {
        animation.AddClip(动画.开始, 动画.开始.name);
        animation.AddClip(动画.循环, 动画.循环.name);
        animation.AddClip(动画.结束, 动画.结束.name);
    }
}
