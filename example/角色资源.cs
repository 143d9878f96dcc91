// The seven playable characters under 角色/<name> with their 人物信息, and the prefabs that only
// they use: their projectiles, the moon, the deer's burst, the fireworks and the tornado.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public static class 角色资源
{
    public static List<人物信息> 人物信息组;

    /// <summary>
    /// The floats that health, freeze and rage set on every renderer of a character.
    /// </summary>
    static readonly string[] 生物浮点 = { "_Hurt", "_Revert", "_Freeze", "_Frenzy" };

    public static void 注册()
    {
        人物信息组 = new List<人物信息>();
        技能资源();

        GameObject 小剑士 = 角色("小剑士", 800, 3.5f,
            "近战；攻击命中回复生命，技能冲刺穿过敌人并获得护盾。",
            "村里最勇敢的少年剑士，一把短剑一面小盾，总是冲在最前面。",
            "吃不下了，留着下次吧。", "肚子好饿……", "看剑！", "还没到认输的时候！");
        近战(小剑士, 40, 150, 1.2f, 0.4f);
        部件(小剑士, "盾", 0.2f, 0.7f).color = new Color(1, 1, 1, 0);
        部件(小剑士.transform.Find("模型").gameObject, "技能特效", 0, 0.7f, false);
        部件(小剑士, "拖尾", -0.4f, 0.7f, false);
        构建.片段(小剑士, "极速冲击", 0.3f, false);
        小剑士.AddComponent<小剑士>();

        GameObject 星辰天仙 = 角色("星辰天仙", 600, 3,
            "近战；攻击使周围敌人光眩晕，持续回复生命，技能召唤流星。",
            "自星海降临的仙子，挥手之间便有流星落下。",
            "已经饱了哦。", "仙子也会饿的……", "星辰为我指引！", "星光……快要熄灭了……");
        近战(星辰天仙, 30, 100, 1.5f, 0.5f);
        构建.片段(星辰天仙, "流星天降", 1, false, (1, "结束技能"));
        星辰天仙.AddComponent<星辰天仙>();

        GameObject 狂斧武神 = 角色("狂斧武神", 1000, 2.5f,
            "近战；命中积累狂暴，提高伤害和移速，技能使攻击附带眩晕。",
            "手持巨斧的战士，越战越勇，怒火越旺斧头越重。",
            "再吃就挥不动斧子了！", "饿得没力气了！", "来吧！", "这点伤算什么！");
        // The heavy blow shakes the camera with a brief slow-down as it lands.
        近战(狂斧武神, 60, 250, 1.4f, 0.6f, "触发镜头抖动");
        Host.EventArgument(狂斧武神, "攻击", "触发镜头抖动", 0.1f);
        构建.子(狂斧武神, "狂暴特效", 0, 0.75f).AddComponent<ParticleSystem>();
        部件(狂斧武神, "技能狂暴特效", 0, 0.75f).color = new Color(1, 1, 1, 0);
        狂斧武神.AddComponent<狂斧武神>();

        GameObject 月亮女孩 = 角色("月亮女孩", 500, 3,
            "远程穿透；技能坐上月亮飞行，攻击冰冻敌人并召唤幻月。",
            "住在月亮上的女孩，月光所照之处寒气逼人。",
            "月饼已经吃不下啦。", "好想吃月饼……", "月光会惩罚你！", "月亮……救救我……");
        远程(月亮女孩, 加投掷物("投掷物/月亮女孩月刃", 8, 0.4f, 0.2f), 2, 30, 80, 6, 0.5f);
        GameObject 坐月 = 部件(月亮女孩.transform.Find("模型").gameObject, "坐月", 0, 0.2f).gameObject;
        坐月.AddComponent<Light2D>().pointLightOuterRadius = 3;
        构建.片段(月亮女孩, "极寒幻月", 0.8f, false, (0.4f, "创建幻月"), (0.8f, "结束技能"));
        构建.片段(月亮女孩, "飞行移动", 0.5f, true);
        月亮女孩 月 = 月亮女孩.AddComponent<月亮女孩>();
        月.幻月创建范围 = 6;
        月.技能投掷物 = 加投掷物("投掷物/月亮女孩冰月", 8, 0.5f, 0.3f);

        GameObject 雪原鹿人 = 角色("雪原鹿人", 1200, 2.5f,
            "近战；攻击使敌人冰冻，技能用鹿角冲撞并冻结周围敌人。",
            "雪原深处的守护者，鹿角上凝结着千年的寒冰。",
            "够了，够了。", "雪原上找不到吃的……", "雪原不容侵犯！", "冰雪……还能撑住……");
        近战(雪原鹿人, 45, 150, 1.3f, 0.6f);
        GameObject 鹿模型 = 雪原鹿人.transform.Find("模型").gameObject;
        部件(鹿模型, "角1", 0.1f, 1.5f);
        部件(鹿模型, "角2", -0.1f, 1.5f);
        部件(鹿模型, "角1-充能", 0.1f, 1.5f, false);
        部件(鹿模型, "角2-充能", -0.1f, 1.5f, false);
        构建.片段(雪原鹿人, "鹿角冲撞", 0.3f, false);
        雪原鹿人 鹿 = 雪原鹿人.AddComponent<雪原鹿人>();
        鹿.攻击冰冻值 = 4;
        鹿.攻击最大冰冻值 = 12;
        鹿.鹿角中心位置 = new Vector2(0.5f, 1.2f);

        GameObject 烟花炮手 = 角色("烟花炮手", 700, 2.5f,
            "远程；炮弹爆炸溅射并点燃敌人，有后坐力，技能齐射六发烟花。",
            "热爱烟花的炮手，把每一场战斗都变成节日庆典。",
            "饱了，该放烟花了！", "没吃的，炮都打不响了。", "点火！", "烟花……还没放完呢……");
        远程(烟花炮手, 加投掷物("投掷物/烟花炮手烟花弹", 6, 0.3f, 0.3f), 1, 45, 100, 7, 0.6f, "加后坐力_普攻");
        构建.片段(烟花炮手, "烟花齐放", 0.8f, false, (0.3f, "技能攻击效果"), (0.3f, "加后坐力_技能"), (0.8f, "结束技能"));
        烟花炮手 炮手 = 烟花炮手.AddComponent<烟花炮手>();
        炮手.后坐力 = 100;
        炮手.技能后坐力 = 250;

        GameObject 弓箭手 = 角色("弓箭手", 400, 4.5f,
            "远程；射程最远，移动最快，技能放出龙卷风吸引并伤害敌人。",
            "森林里的神射手，箭随风至，风随箭起。",
            "吃太多会拉不开弓的。", "箭袋空了，肚子也空了……", "看箭！", "得找个地方躲一躲……");
        远程(弓箭手, 加投掷物("投掷物/弓箭手箭", 12, 0.5f, 0.1f), 1, 25, 60, 8, 0.4f);
        构建.片段(弓箭手, "飓风卷", 0.6f, false, (0.3f, "发射龙卷风"), (0.6f, "结束技能"));
        弓箭手.AddComponent<弓箭手>();
    }

    /// <summary>
    /// A playable character standing on the first strip, with skill energy, control, hunger,
    /// eating, its lines (吃饱, 饥饿, 开始战斗, 生命值低) and its 人物信息.
    /// </summary>
    static GameObject 角色(string 名称, float 生命值, float 速度, string 特点, string 介绍, params string[] 台词组)
    {
        GameObject 物体 = 构建.生物("角色/" + 名称, 阵营.玩家, "玩家", 0.8f, 1.5f, 生命值, 速度);
        物体.transform.position = new Vector3(0, 0.25f, 0);
        生命 生命 = 物体.GetComponent<生命>();
        生命.开启摔落伤害 = true;
        生命.最大安全落地高度 = 4;
        物体.AddComponent<角色技能>().能量回复速率 = 5;
        物体.AddComponent<玩家控制>();
        物体.AddComponent<饥饿>();
        物体.AddComponent<食者>();
        台词 台词 = 物体.AddComponent<台词>();
        台词.台词位置 = new Vector2(0, 1.9f);
        for (int i = 0; i < 台词组.Length; i++)
            台词.台词组.Add((台词.触发时机)i, 台词组[i]);
        // The serialized link each state component keeps to the graph, as the inspector sets it.
        foreach (状态组件 组件 in 物体.GetComponents<状态组件>())
            组件.状态图 = 物体.GetComponent<状态图>();

        人物信息 信息 = ScriptableObject.CreateInstance<人物信息>();
        信息.name = 名称;
        信息.人物 = 物体;
        信息.名称 = 名称;
        信息.头像 = 构建.贴图(名称 + "-头像");
        信息.大图 = 构建.贴图(名称 + "-大图");
        信息.特点描述 = 特点;
        信息.人物介绍 = 介绍;
        人物信息组.Add(信息);
        return 物体;
    }

    static void 近战(GameObject 物体, float 伤害, float 击退, float 射程, float 时长, params string[] 随发射调用)
    {
        攻击(物体.AddComponent<近战攻击>(), 伤害, 击退, 射程, 时长, 随发射调用);
    }

    /// <summary>
    /// A ranged style shooting the given projectile; the extra methods run with the shot.
    /// </summary>
    static void 远程(GameObject 物体, GameObject 弹, int 穿透个数, float 伤害, float 击退, float 射程, float 时长, params string[] 随发射调用)
    {
        直射攻击 直射 = 物体.AddComponent<直射攻击>();
        直射.投掷物 = 弹;
        直射.速度 = 弹.GetComponent<直线投掷物>().速度;
        直射.穿透个数 = 穿透个数;
        攻击(直射, 伤害, 击退, 射程, 时长, 随发射调用);
    }

    /// <summary>
    /// The values every style shares, and the 攻击 clip: the hit (or shot) at its middle, the end
    /// of the attack at its end.
    /// </summary>
    static void 攻击(攻击方式 方式, float 伤害, float 击退, float 射程, float 时长, params string[] 随发射调用)
    {
        方式.伤害 = 伤害;
        方式.击退 = 击退;
        方式.射程 = 射程;
        // Low enough to meet the 0.5-high slime, above the grass (a thin trigger at the feet).
        方式.发射位置 = new Vector2(0.3f, 0.4f);
        方式.击中特效 = Resources.Load<GameObject>("击中特效");
        List<(float, string)> 事件 = new List<(float, string)> { (时长 / 2, "触发攻击效果") };
        foreach (string 方法 in 随发射调用)
            事件.Add((时长 / 2, 方法));
        事件.Add((时长, "结束攻击"));
        构建.片段(方式.gameObject, "攻击", 时长, false, 事件.ToArray());
    }

    /// <summary>
    /// A projectile flying along its right axis: no gravity, a trigger, blank art.
    /// </summary>
    static GameObject 加投掷物(string 路径, float 速度, float 宽, float 高)
    {
        GameObject 物体 = 构建.预制(路径);
        构建.图(物体);
        物体.AddComponent<Rigidbody2D>().gravityScale = 0;
        构建.碰撞体(物体, 宽, 高, 0, 0, true);
        物体.AddComponent<直线投掷物>().速度 = 速度;
        return 物体;
    }

    /// <summary>
    /// A drawn child part of a character, with the creature floats, active or not.
    /// </summary>
    static SpriteRenderer 部件(GameObject 父, string 名称, float x, float y, bool 显示 = true)
    {
        GameObject 物体 = 构建.子(父, 名称, x, y);
        SpriteRenderer 渲染器 = 构建.图(物体, 生物浮点);
        物体.SetActive(显示);
        return 渲染器;
    }

    /// <summary>
    /// The prefabs the skills load by name. The moon and the tornado belong to the player's side,
    /// so they neither freeze nor pull and hurt the player.
    /// </summary>
    static void 技能资源()
    {
        加投掷物("投掷物/星辰天仙流星", 15, 0.4f, 0.4f);

        GameObject 幻月物体 = 构建.预制("月亮女孩-幻月");
        构建.图(幻月物体);
        幻月 幻月 = 幻月物体.AddComponent<幻月>();
        幻月.冰冻速率 = 8;
        幻月.最大冰冻值 = 20;
        幻月.冰冻范围 = 1.5f;
        幻月物体.AddComponent<阵营对象>().所属阵营 = 阵营.玩家;
        幻月物体.AddComponent<自动销毁>().持续时间 = 4;

        构建.图(构建.预制("雪原鹿人技能特效"));

        // Each particle system brings its renderer, whose material takes the colour's texture.
        GameObject 烟花 = 构建.预制("烟花特效");
        GameObject 白粒子 = 构建.子(烟花, "白粒子");
        GameObject 发光 = 构建.子(烟花, "发光");
        烟花.AddComponent<ParticleSystem>();
        烟花.AddComponent<烟花特效>();
        烟花.AddComponent<自动销毁>().持续时间 = 1.5f;
        白粒子.AddComponent<ParticleSystem>();
        发光.AddComponent<ParticleSystem>();
        foreach (string 颜色 in new[] { "红", "黄", "绿", "青", "蓝", "紫", "粉" })
            foreach (string 后缀 in new[] { "", "白" })
            {
                Texture2D 贴图 = new Texture2D(1, 1);
                贴图.name = "烟花粒子-" + 颜色 + 后缀;
                Host.AddResource("烟花粒子/" + 贴图.name, 贴图);
            }

        GameObject 风物体 = 构建.预制("弓箭手龙卷风");
        GameObject 风身 = 构建.子(风物体, "风身", 0, 1);
        GameObject 风眼 = 构建.子(风物体, "风眼", 0, 1.6f);
        构建.碰撞体(风物体, 1.2f, 2, 0, 1, true);
        构建.图(风身, "_AlphaMult");
        构建.图(风眼, "_AlphaMult");
        // Slow and short in reach, so what it pulls in stays inside for several damage ticks.
        龙卷风 龙卷风 = 风物体.AddComponent<龙卷风>();
        龙卷风.速度 = 1.5f;
        龙卷风.移动距离 = 3;
        龙卷风.吸引位置 = new Vector2(0, 1);
        龙卷风.吸引半径 = 2.5f;
        龙卷风.吸引力 = 5;
        龙卷风.持续时间 = 4;
        风物体.AddComponent<阵营对象>().所属阵营 = 阵营.玩家;
    }
}
