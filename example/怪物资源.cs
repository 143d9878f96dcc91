// The start's monsters: the five that the level generator places and the boar, each with its AI,
// attack style and "攻击" clip, plus the projectiles, the cloud's lightning and the robot's blast.
using UnityEngine;

public static class 怪物资源
{
    public static void 注册()
    {
        // Paces its strip, turning at the edges, and bites what stands right in front of it.
        加怪物<来回走动AI, 近战攻击>("怪物/黏液爬行者", 阵营.怪物, 1, 0.8f, 0.5f, 100, 1, 15, 150, 0.6f, new Vector2(0.3f, 0.25f), 0.8f);

        // Follows the player and lobs seeds along a parabola at the first enemy in its range box.
        投掷攻击 树精怪攻击 = 加怪物<追踪玩家AI, 投掷攻击>("怪物/树精怪", 阵营.怪物, 2, 0.8f, 1.2f, 250, 1.5f, 25, 100, 6, new Vector2(0.3f, 1), 1);
        树精怪攻击.投掷物 = 加投掷物<抛物线投掷物>("投掷物/树精怪种子", 1);
        树精怪攻击.速度 = 6;
        加台词(树精怪攻击.gameObject, 1.2f, (台词.触发时机.开始战斗, "离开我的森林！"), (台词.触发时机.生命值低, "树根……要断了……"));

        // Paces and shoots straight fireballs; 火焰怪 leaves ground fire where one hits.
        直射攻击 火焰怪攻击 = 加怪物<来回走动AI, 直射攻击>("怪物/火焰怪", 阵营.怪物, 2, 0.8f, 1, 200, 1.5f, 20, 100, 5, new Vector2(0.4f, 0.5f), 0.8f);
        火焰怪攻击.投掷物 = 加投掷物<直线投掷物>("投掷物/火焰怪火球", 0);
        火焰怪攻击.速度 = 8;
        火焰怪攻击.gameObject.AddComponent<火焰怪>();

        // Hovers between its two heights above the blocks and strikes with lightning. Its body is
        // kinematic: gravity would pull it down and knockback would push it away for good.
        闪电攻击 云朵怪攻击 = 加怪物<浮动AI, 闪电攻击>("怪物/云朵怪", 阵营.怪物, 2, 1.2f, 0.6f, 150, 2, 30, 100, 6, new Vector2(0, 0.1f), 1);
        浮动AI 浮动 = 云朵怪攻击.GetComponent<浮动AI>();
        浮动.最小高度 = 1.5f;
        浮动.最大高度 = 3;
        云朵怪攻击.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject 闪电 = 构建.预制("闪电");
        LineRenderer 线 = 闪电.AddComponent<LineRenderer>();
        线.widthMultiplier = 0.1f;
        线.material = 构建.材质();
        闪电.AddComponent<闪电>().水中粒子颜色 = new Color(0.6f, 0.9f, 1);
        云朵怪攻击.闪电 = 闪电;
        构建.图(构建.预制("水电粒子"));

        // Chases the player and slashes; every 10 s it dashes through what is ahead ("攻击-剑击"),
        // and its death blows up around it.
        近战攻击 机器人攻击 = 加怪物<追踪玩家AI, 近战攻击>("怪物/机器人", 阵营.怪物, 3, 0.9f, 1.8f, 600, 2, 40, 250, 1.2f, new Vector2(0.3f, 0.9f), 1);
        机器人 机器人 = 机器人攻击.gameObject.AddComponent<机器人>();
        机器人.冲刺伤害 = 60;
        机器人.死亡爆炸伤害 = 50;
        机器人.死亡爆炸击退 = 400;
        构建.片段(机器人攻击.gameObject, "攻击-剑击", 1.2f, false, (0.3f, "开始冲刺"), (0.7f, "停止冲刺"), (1.2f, "结束冲刺状态"));
        加台词(机器人攻击.gameObject, 1.8f, (台词.触发时机.开始战斗, "发现目标，开始清除。"), (台词.触发时机.生命值低, "警告：机体严重损坏。"));
        构建.图(构建.预制("机器人死亡爆炸特效"));

        // Wanders until hit, then charges its attacker (flees below half health) and drops pork.
        加怪物<中立AI, 近战攻击>("中立生物/野猪", 阵营.中立, 1, 1, 0.7f, 120, 2, 20, 200, 0.7f, new Vector2(0.4f, 0.35f), 0.8f)
            .gameObject.AddComponent<野猪>();
    }

    /// <summary>
    /// A creature with its level, an AI that stops while attacking, the attack style aimed along
    /// local right, and an "攻击" clip whose middle applies the hit and whose end leaves the state.
    /// </summary>
    static T攻击 加怪物<TAI, T攻击>(string 路径, 阵营 阵营, int 等级, float 宽, float 高, float 生命值, float 速度,
        float 伤害, float 击退, float 射程, Vector2 发射位置, float 攻击时长) where TAI : AI where T攻击 : 攻击方式
    {
        GameObject 物体 = 构建.生物(路径, 阵营, "怪物", 宽, 高, 生命值, 速度);
        物体.AddComponent<怪物等级>().等级 = 等级;
        物体.AddComponent<TAI>().攻击停止移动 = true;
        T攻击 攻击 = 物体.AddComponent<T攻击>();
        攻击.伤害 = 伤害;
        攻击.击退 = 击退;
        攻击.射程 = 射程;
        攻击.发射位置 = 发射位置;
        攻击.击中特效 = Resources.Load<GameObject>("击中特效");
        构建.片段(物体, "攻击", 攻击时长, false, (攻击时长 / 2, "触发攻击效果"), (攻击时长, "结束攻击"));
        return 攻击;
    }

    /// <summary>
    /// A small projectile: a body (gravity 0 flies straight, 1 arcs) with a trigger collider.
    /// </summary>
    static GameObject 加投掷物<T>(string 路径, float 重力) where T : 投掷物
    {
        GameObject 物体 = 构建.预制(路径);
        构建.图(物体);
        物体.AddComponent<Rigidbody2D>().gravityScale = 重力;
        构建.碰撞体(物体, 0.25f, 0.25f, 0, 0, true);
        物体.AddComponent<T>();
        return 物体;
    }

    static void 加台词(GameObject 物体, float 高, params (台词.触发时机 时机, string 内容)[] 台词组)
    {
        台词 台词 = 物体.AddComponent<台词>();
        台词.台词位置 = new Vector2(0, 高 + 0.5f);
        foreach (var (时机, 内容) in 台词组)
            台词.台词组[时机] = 内容;
    }
}
