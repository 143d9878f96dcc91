// The start's terrain: the four block prefabs the level generator places, the block shards, the
// food, and the ground fire.
using UnityEngine;

public static class 方块资源
{
    /// <summary>
    /// The shader floats that 方块 sets: the eight outline edges and the shadow.
    /// </summary>
    static readonly string[] 方块浮点 = { "_LeftUp", "_Up", "_RightUp", "_Right", "_RightDown", "_Down", "_LeftDown", "_Left", "_ShadowDisplay" };

    public static void 注册()
    {
        GameObject 土块 = 加方块("方块/土块", 60, true);
        构建.碰撞体(土块, 0.5f, 0.5f);
        土块.GetComponent<方块>().拼接模式 = 方块.方块拼接模式.凸出;

        // Grass is a thin trigger on top of the dirt: creatures walk through it, and it must not
        // float once the dirt below is gone. It reaches only 0.04 above the feet, below the boxes
        // that skills start 0.05 above the feet (the dash, the charge).
        GameObject 草 = 加方块("方块/草", 20, true);
        构建.碰撞体(草, 0.5f, 0.04f, 0, -0.23f, true);
        草.GetComponent<方块>().不可悬空 = true;
        草.GetComponent<方块>().不渲染阴影 = true;

        // Rock is the slope block: its collider path and sprite follow its open sides.
        GameObject 岩石块 = 加方块("方块/岩石块", 250, false, true);
        岩石块.AddComponent<PolygonCollider2D>().SetPath(0, new[] { new Vector2(-0.25f, 0.25f), new Vector2(0.25f, 0.25f), new Vector2(0.25f, -0.25f), new Vector2(-0.25f, -0.25f) });
        斜面 斜面 = 岩石块.AddComponent<斜面>();
        斜面.完整贴图 = 构建.贴图("岩石-完整");
        斜面.左上斜贴图 = 构建.贴图("岩石-左上斜");
        斜面.右上斜贴图 = 构建.贴图("岩石-右上斜");
        斜面.左下斜贴图 = 构建.贴图("岩石-左下斜");
        斜面.右下斜贴图 = 构建.贴图("岩石-右下斜");

        GameObject 水块 = 加方块("方块/水块", 1000, false);
        构建.碰撞体(水块, 0.5f, 0.45f, 0, -0.025f, true);
        水块.AddComponent<水域>();
        水块.GetComponent<方块>().不渲染阴影 = true;

        GameObject 碎片 = 构建.预制("方块破碎分割/方块破碎");
        构建.图(碎片, "_CutTex");
        碎片.AddComponent<Rigidbody2D>();
        for (int i = 1; i <= 4; i++)
        {
            Texture2D 分割图 = new Texture2D(1, 1);
            分割图.name = "分割图" + i;
            Host.AddResource("方块破碎分割/分割图/" + i, 分割图);
        }

        加食物("食物/南瓜", 40, 0.2f);
        加食物("食物/猪肉", 30, 0.3f);

        GameObject 地火 = 构建.预制("地火");
        构建.图(地火);
        // A fire snaps onto the centre of the lowest burnable block under it, so its flame reaches
        // a whole unit up, to the feet of whoever stands on the strip.
        构建.碰撞体(地火, 0.5f, 1, 0, 0.5f, true);
        地火.AddComponent<地火>().每秒增加燃烧值 = 10;
    }

    static GameObject 加方块(string 路径, float 硬度, bool 可燃烧, bool 斜面 = false)
    {
        GameObject 物体 = 构建.预制(路径);
        方块 方块 = 物体.AddComponent<方块>();
        方块.硬度 = 硬度;
        物体.AddComponent<地块>().可燃烧 = 可燃烧;
        GameObject 模型 = 构建.子(物体, "模型");
        if (斜面)
            模型 = 构建.子(模型, "模型");
        构建.图(模型, 方块浮点);
        return 物体;
    }

    static void 加食物(string 路径, float 饥饿恢复, float 生命恢复百分比)
    {
        GameObject 物体 = 构建.预制(路径);
        物体.layer = LayerMask.NameToLayer("食物");
        构建.图(物体);
        构建.碰撞体(物体, 0.4f, 0.4f, 0, 0.2f, true);
        食物 食物 = 物体.AddComponent<食物>();
        食物.饥饿恢复 = 饥饿恢复;
        食物.生命恢复百分比 = 生命恢复百分比;
    }
}
