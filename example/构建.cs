// Helpers with which the start builds Unity's scene data: prefabs under their Resources paths,
// children, blank art, materials with the float properties the game sets, and animation clips.
using UnityEngine;

public static class 构建
{
    /// <summary>
    /// A prefab (an asset, out of the scene) registered under its Resources path; its name is the
    /// path's last part.
    /// </summary>
    public static GameObject 预制(string 路径)
    {
        GameObject 物体 = Host.NewAsset(路径.Substring(路径.LastIndexOf('/') + 1));
        Host.AddResource(路径, 物体);
        return 物体;
    }

    /// <summary>
    /// A child at a local position; parented first, so a prefab's child is an asset too.
    /// </summary>
    public static GameObject 子(GameObject 父, string 名称, float x = 0, float y = 0)
    {
        GameObject 物体 = new GameObject(名称);
        物体.transform.SetParent(父.transform, false);
        物体.transform.localPosition = new Vector3(x, y, 0);
        return 物体;
    }

    public static Sprite 贴图(string 名称)
    {
        Sprite 图 = new Sprite();
        图.name = 名称;
        return 图;
    }

    public static Material 材质(params string[] 浮点名)
    {
        return new Material(浮点名);
    }

    /// <summary>
    /// A blank sprite drawn with a material that has the given float properties.
    /// </summary>
    public static SpriteRenderer 图(GameObject 物体, params string[] 浮点名)
    {
        SpriteRenderer 渲染器 = 物体.AddComponent<SpriteRenderer>();
        渲染器.sprite = 贴图(物体.name);
        渲染器.material = 材质(浮点名);
        return 渲染器;
    }

    public static BoxCollider2D 碰撞体(GameObject 物体, float 宽, float 高, float 偏移X = 0, float 偏移Y = 0, bool 触发 = false)
    {
        BoxCollider2D 碰撞体 = 物体.AddComponent<BoxCollider2D>();
        碰撞体.size = new Vector2(宽, 高);
        碰撞体.offset = new Vector2(偏移X, 偏移Y);
        碰撞体.isTrigger = 触发;
        return 碰撞体;
    }

    /// <summary>
    /// Adds a clip (and the Animation if missing); each event is a time and the name of the method
    /// that Unity calls on the object's scripts.
    /// </summary>
    public static void 片段(GameObject 物体, string 名称, float 长度, bool 循环, params (float 时间, string 方法)[] 事件)
    {
        Animation 动画 = 物体.GetComponent<Animation>();
        if (!动画)
            动画 = 物体.AddComponent<Animation>();
        动画.AddClip(Host.Clip(名称, 长度, 循环, 事件), 名称);
    }

    /// <summary>
    /// What every creature carries: a body with a collider from the feet up (pivot at the feet),
    /// idle/移动/死亡 clips, the state graph, movement, health with hit and knockback, combat,
    /// faction, the status effects, and a 模型 child drawn with the flash and freeze floats.
    /// </summary>
    public static GameObject 生物(string 路径, 阵营 阵营, string 层, float 宽, float 高, float 最大生命值, float 移动速度)
    {
        GameObject 物体 = 预制(路径);
        物体.layer = LayerMask.NameToLayer(层);
        物体.AddComponent<Rigidbody2D>();
        碰撞体(物体, 宽, 高, 0, 高 / 2);
        片段(物体, "idle", 1, true);
        片段(物体, "移动", 0.5f, true);
        片段(物体, "死亡", 0.5f, false);
        GameObject 模型 = 子(物体, "模型");
        图(模型, "_Hurt", "_Revert", "_Freeze", "_Frenzy");
        物体.AddComponent<状态图>();
        移动跳跃 移动 = 物体.AddComponent<移动跳跃>();
        移动.移动速度 = 移动速度;
        移动.跳跃高度 = 1.5f;
        生命 生命 = 物体.AddComponent<生命>();
        生命.最大生命值 = 最大生命值;
        生命.死亡动画 = "死亡";
        物体.AddComponent<受击击退>();
        物体.AddComponent<战斗>();
        物体.AddComponent<阵营对象>().所属阵营 = 阵营;
        物体.AddComponent<燃烧>();
        // Stun before freeze: each step stun resets the animation speed (to 1, or 0 while stunned)
        // and freeze, stepping after it, slows it unless stunned.
        光眩晕 眩晕 = 物体.AddComponent<光眩晕>();
        眩晕.特效位置 = new Vector2(0, 高 + 0.25f);
        冰冻 冰冻 = 物体.AddComponent<冰冻>();
        冰冻.特效位置 = new Vector2(0, 高 / 2);
        return 物体;
    }
}
