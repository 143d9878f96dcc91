/// <summary>
/// Four values numbered 0 to 3, so 忙碌 is the default.
/// </summary>
public enum 状态标签
{
    忙碌,
    攻击,
    移动,
    死亡
}
