/// <summary>
/// Four values numbered 0 to 3 in order, 无 being the default.
/// </summary>
public enum 阵营
{
    无,
    玩家,
    怪物,
    中立
}
