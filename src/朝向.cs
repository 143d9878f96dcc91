/// <summary>
/// Two values stored as signs, 左 as −1 and 右 as +1.
/// </summary>
public enum 朝向
{
    左 = -1,
    右 = 1
}
