// The start's status and hit effects: blank sprites that the status scripts show and hide.
using UnityEngine;

public static class 特效资源
{
    public static void 注册()
    {
        构建.图(构建.预制("燃烧特效"));
        构建.图(构建.预制("冰冻特效"));
        构建.图(构建.预制("眩晕特效"));
        GameObject 击中特效 = 构建.预制("击中特效");
        构建.图(击中特效);
        构建.片段(击中特效, "击中特效", 0.3f, false);
    }
}
