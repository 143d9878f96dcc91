/*
 * Holds the game's shared static state and helpers. These cover faction checks, transfers between
 * 燃烧 and 冰冻 values, hit resolution, floating number popups and procedural level generation, plus a
 * singleton set in Awake that owns the 属性条 bars and menus. 开始游戏 spawns the chosen character and
 * calls 生成关卡, which instantiates block prefabs row by row and ends by starting the recurring 刷猪
 * spawn timer. The static wrappers such as 打开菜单 forward to 实例, and so does the 玩家 setter, so Awake
 * must have run before any of them. Static fields such as 所有方块 and 刷猪Wait outlive scene loads, so
 * restarting and returning to the main menu stop the pending timer before loading a scene.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SL.Wait;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class 全局 : MonoBehaviour
{
    /// <summary>
    /// Singleton assigned in Awake; every static wrapper and the 玩家 setter dereference it.
    /// </summary>
    public static 全局 实例;

    /// <summary>
    /// Vertical distance between consecutive rows in 生成关卡: row i sits at 起始Y坐标 - 3 * i.
    /// </summary>
    public const float 地间距 = 3;
    /// <summary>
    /// Bounds fed into 获取地块生成长度; the first row instead uses 地块最大长度 - 2, which is 10.
    /// </summary>
    public const int 地块最小长度 = 2;
    public const int 地块最大长度 = 12;
    enum 地类型
    {
        草地 ,
        岩石地 ,
        水地 ,
        南瓜地
    }
    private static GameObject _玩家;
    /// <summary>
    /// Casts a 0.1-unit ray downward from 位置 and returns true if any hit carries a 方块 component;
    /// hits on other colliders don't count.
    /// </summary>
    public static bool 在方块上( Vector2 位置 )
    {
        bool 结果 = false;
        RaycastHit2D[] 列表 = Physics2D.RaycastAll( 位置 , Vector2.down , 0.1f );
        foreach ( RaycastHit2D 点 in 列表 )
        {
            if ( 点.transform.GetComponent<方块>() )
            {
                结果 = true;
            }
        }
        return 结果;
    }

    public static bool 是队友( GameObject 角色1 , GameObject 角色2 )
    {
        // An object without 阵营对象 counts as 阵营.无.
        阵营 阵营1 = 角色1.GetComponent<阵营对象>() ? 角色1.GetComponent<阵营对象>().所属阵营 : 阵营.无;
        阵营 阵营2 = 角色2.GetComponent<阵营对象>() ? 角色2.GetComponent<阵营对象>().所属阵营 : 阵营.无;
        // 无 is never a teammate, even when paired with another 无.
        if ( 阵营1 == 阵营.无 || 阵营2 == 阵营.无 )
        {
            return false;
        }
        return 阵营1 == 阵营2;
    }

    /// <summary>
    /// Two objects are enemies only when some group in 敌对阵营组 contains both factions: 玩家 with 怪物
    /// gives true, while 玩家 with 中立 gives false because no group holds both.
    /// </summary>
    public static bool 是敌人( GameObject 角色1 , GameObject 角色2 )
    {
        // 判断是否为队友，是则不是敌人
        if ( 是队友( 角色1 , 角色2 ) )
        {
            return false;
        }
        // 获取阵营
        阵营 阵营1 = 角色1.GetComponent<阵营对象>() ? 角色1.GetComponent<阵营对象>().所属阵营 : 阵营.无;
        阵营 阵营2 = 角色2.GetComponent<阵营对象>() ? 角色2.GetComponent<阵营对象>().所属阵营 : 阵营.无;
        foreach ( 阵营[] 阵营组 in 敌对阵营组 )
        {
            bool 阵营1存在 = false;
            bool 阵营2存在 = false;
            foreach ( 阵营 阵营 in 阵营组 )
            {
                if ( 阵营 == 阵营1 )
                {
                    阵营1存在 = true;
                }
                if ( 阵营 == 阵营2 )
                {
                    阵营2存在 = true;
                }
            }
            if ( 阵营1存在 && 阵营2存在 )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spends 值 on lowering 冰冻 first and feeds only what remains into 燃烧. With 值 10 and 减少冰冻值
    /// returning 4, 燃烧 receives 6. Either step is skipped when its component is missing or nothing
    /// is left.
    /// </summary>
    public static void 增加燃烧值( GameObject 角色 , float 值 , float 最大值 )
    {
        float 未减少的值 = 值;
        if ( 未减少的值 > 0 && 角色.GetComponent<冰冻>() )
        {
            float 减少的值 = 角色.GetComponent<冰冻>().减少冰冻值( 未减少的值 );
            未减少的值 -= 减少的值;
        }
        if ( 未减少的值 > 0 && 角色.GetComponent<燃烧>() )
        {
            float 增加的值 = 角色.GetComponent<燃烧>().增加燃烧值( 未减少的值 , 最大值 );
            未减少的值 -= 增加的值;
        }
    }

    /// <summary>
    /// Mirrors 增加燃烧值: 燃烧 is lowered first, and the remainder goes into 冰冻 together with 最大值.
    /// </summary>
    public static void 增加冰冻值( GameObject 角色 , float 值 , float 最大值 )
    {
        float 未减少的值 = 值;
        if ( 未减少的值 > 0 && 角色.GetComponent<燃烧>() )
        {
            float 减少的值 = 角色.GetComponent<燃烧>().减少燃烧值( 未减少的值 );
            未减少的值 -= 减少的值;
        }
        if ( 未减少的值 > 0 && 角色.GetComponent<冰冻>() )
        {
            float 增加的值 = 角色.GetComponent<冰冻>().增加冰冻值( 未减少的值 , 最大值 );
            未减少的值 -= 增加的值;
        }
    }

    /// <summary>
    /// Sets 燃烧值 to 0 on objects that have a 燃烧 component.
    /// </summary>
    public static void 增加潮湿值( GameObject 角色 , float 值 , float 最大值 )
    {
        if ( 角色.GetComponent<燃烧>() )
        {
            角色.GetComponent<燃烧>().燃烧值 = 0;
        }
    }

    /// <summary>
    /// Handles each target in turn: it spawns the hit effect, applies damage and knockback, damages
    /// blocks, fires the per-target events and plays the hit sound. After the loop it raises 当攻击命中时
    /// once with the whole list.
    /// </summary>
    public static void 触发攻击效果(
        GameObject 攻击者 ,
        List<命中数据> 攻击目标组 ,
        float 伤害 ,
        float 击退 ,
        GameObject 击中特效 = null ,
        UnityEvent<GameObject , List<命中数据>> 当攻击命中时 = null ,
        UnityEvent<GameObject , 命中数据> 当击杀目标时 = null )
    {

        // A null list lets the attacker's 战斗 component pick targets in range; that resolved list
        // is also what 当攻击命中时 receives.
        if ( 攻击目标组 == null )
        {
            攻击目标组 = 攻击者.GetComponent<战斗>().获取射程内敌人();
        }
        foreach ( 命中数据 数据 in 攻击目标组 )
        {
            // Gathers result entries from damage and knockback for this target. The first value
            // stored for a key wins, so 造成伤害's entries take precedence over 击退's.
            Dictionary<string , object> 返回 = new Dictionary<string , object>();
            GameObject 敌人 = 数据.对象;
            if ( 击中特效 != null )
            {
                GameObject 效果 = Instantiate( 击中特效 , 数据.命中位置 , Quaternion.identity );
                // The effect's lifetime is tied to the length of its "击中特效" animation clip.
                if ( 效果.GetComponent<Animation>() && 效果.GetComponent<Animation>()["击中特效"] )
                {
                    Destroy( 效果 , 效果.GetComponent<Animation>()["击中特效"].length );
                }
            }
            if ( 敌人.GetComponent<生命>() )
            {
                foreach ( KeyValuePair<string , object> 属性 in 敌人.GetComponent<生命>().造成伤害( 伤害 , 攻击者 ) )
                {
                    if ( !返回.ContainsKey( 属性.Key ) )
                    {
                        返回.Add( 属性.Key , 属性.Value );
                    }
                }
                // Checked right after the damage call, so the kill callback sees this hit's
                // outcome.
                if ( 敌人.GetComponent<生命>().已死亡 )
                {
                    if ( 当击杀目标时 != null )
                    {
                        当击杀目标时.Invoke( 攻击者 , 数据 );
                    }
                }
            }
            if ( 敌人.GetComponent<受击击退>() )
            {
                foreach ( KeyValuePair<string , object> 属性 in 敌人.GetComponent<受击击退>().击退( 击退 , 攻击者 ) )
                {
                    if ( !返回.ContainsKey( 属性.Key ) )
                    {
                        返回.Add( 属性.Key , 属性.Value );
                    }
                }
            }
            if ( 敌人.GetComponent<方块>() )
            {
                // A block breaks once damage reaches its 硬度, so 硬度 3 breaks at damage 3; otherwise
                // only its "模型" child shakes for 0.25 s.
                if ( 敌人.GetComponent<方块>().硬度 <= 伤害 )
                {
                    敌人.GetComponent<方块>().摧毁();
                }
                else
                {
                    敌人.transform.Find( "模型" ).DOShakePosition( 0.25f , 0.05f , 5 , 90 , false , true ).onComplete = () =>
                    {
                        // Puts the model back at its local origin after the shake, so repeated
                        // hits don't leave it offset.
                        敌人.transform.Find( "模型" ).localPosition = Vector3.zero;
                    };
                }
            }
            if ( 敌人.GetComponent<受击>() )
            {
                // Receives the merged result dictionary built above.
                敌人.GetComponent<受击>().当受击时.Invoke( 敌人 , 返回 );
            }
            // An AudioSource is added on demand so every target can play the hit clip.
            if ( !敌人.GetComponent<AudioSource>() )
            {
                敌人.AddComponent<AudioSource>();
            }
            敌人.GetComponent<AudioSource>().PlayOneShot( Resources.Load<AudioClip>( "击中音效" ) );
        }
        if ( 当攻击命中时 != null )
        {
            当攻击命中时.Invoke( 攻击者 , 攻击目标组 );
        }
    }

    /// <summary>
    /// Spawns the "伤害数值" prefab showing "-" plus the rounded amount, so 12.6 shows "-13". It moves
    /// up 1.5 local units over 0.75 s and is destroyed at the end. The text fade starts at 0.5 s
    /// and lasts 0.25 s, so fade and move finish together.
    /// </summary>
    public static GameObject 创建伤害数值( float 伤害 , Vector2 位置 )
    {
        GameObject 伤害数值 = Instantiate( Resources.Load<GameObject>( "伤害数值" ) , 位置 , Quaternion.identity );
        伤害数值.transform.Find( "数值" ).GetComponent<TMP_Text>().text = "-" + Mathf.RoundToInt( 伤害 ).ToString();
        伤害数值.transform.DOMoveY( 伤害数值.transform.TransformPoint(Vector3.up * 1.5f).y , 0.75f ).onComplete = () =>
            {
                Destroy( 伤害数值 );
            };
        Wait.Seconds( 0.5f , () =>
        {
            伤害数值.transform.Find( "数值" ).GetComponent<TMP_Text>().DOFade( 0 , 0.25f );
        } ).Start();
        return 伤害数值;
    }

    /// <summary>
    /// Same timing as 创建伤害数值, using the "治疗数值" prefab and a "+" prefix.
    /// </summary>
    public static GameObject 创建治疗数值( float 治疗量 , Vector2 位置 )
    {
        GameObject 治疗数值 = Instantiate( Resources.Load<GameObject>( "治疗数值" ) , 位置 , Quaternion.identity );
        治疗数值.transform.Find( "数值" ).GetComponent<TMP_Text>().text = "+" + Mathf.RoundToInt( 治疗量 ).ToString();
        治疗数值.transform.DOMoveY( 治疗数值.transform.TransformPoint( Vector3.up * 1.5f ).y , 0.75f ).onComplete = () =>
        {
            Destroy( 治疗数值 );
        };
        Wait.Seconds( 0.5f , () =>
        {
            治疗数值.transform.Find( "数值" ).GetComponent<TMP_Text>().DOFade( 0 , 0.25f );
        } ).Start();
        return 治疗数值;
    }

    public static GameObject 玩家
    {
        get
        {
            return _玩家;
        }
        // Each assignment adds listeners that push 生命值/最大生命值, 能量值/100 and 饥饿度/100 into the bars on
        // 实例, so 实例 must already exist.
        set
        {
            _玩家 = value;
            if ( _玩家.GetComponent<生命>() )
            {
                _玩家.GetComponent<生命>().当生命值变化时.AddListener( ( 自身 ) =>
                {
                    实例.玩家生命条.设置值( _玩家.GetComponent<生命>().生命值 / _玩家.GetComponent<生命>().最大生命值 );
                } );
            }
            if ( _玩家.GetComponent<角色技能>() )
            {
                _玩家.GetComponent<角色技能>().当能量值变化时.AddListener( ( 自身 ) =>
                {
                    实例.玩家能量条.设置值( _玩家.GetComponent<角色技能>().能量值 / 100 );
                } );
            }
            if ( _玩家.GetComponent<饥饿>() )
            {
                _玩家.GetComponent<饥饿>().当饥饿度变化时.AddListener( ( 自身 ) =>
                {
                    实例.玩家饥饿条.设置值( _玩家.GetComponent<饥饿>().饥饿度 / 100 );
                } );
            }
            // After a 0.1 s delay, places the 技能线 marker at the energy bar's width times the first
            // skill's 能量消耗/100: a width of 200 and a cost of 30 give x = 60. This needs 角色技能 with
            // at least one entry in 技能组.
            Wait.Seconds( 0.1f , () =>
            {
                实例.玩家能量条.transform.Find( "技能线" ).localPosition = new Vector2( 实例.玩家能量条.GetComponent<RectTransform>().sizeDelta.x * 玩家.GetComponent<角色技能>().技能组[0].能量消耗 / 100 , 实例.玩家能量条.transform.Find( "技能线" ).localPosition.y );
            } ).Start();
        }
    }
    /// <summary>
    /// Keyed by 方块坐标转存储坐标, so each half-unit cell maps to one block; being static, it persists
    /// across scene loads.
    /// </summary>
    public static Dictionary<Vector2Int , GameObject> 所有方块 = new Dictionary<Vector2Int , GameObject>();
    /// <summary>
    /// Each inner array lists factions that 是敌人 treats as mutually hostile.
    /// </summary>
    public static 阵营[][] 敌对阵营组 = new 阵营[][] { new 阵营[] { 阵营.玩家 , 阵营.怪物 } , new 阵营[] { 阵营.怪物 , 阵营.中立 } };
    public static 地图 当前地图;
    public static 游玩界面 游玩界面;
    public static List<人物信息> 可选人物;

    /// <summary>
    /// Doubles and rounds each axis so half-unit positions become integer keys: (1.5, -0.5) becomes
    /// (3, -1).
    /// </summary>
    public static Vector2Int 方块坐标转存储坐标( Vector2 坐标 )
    {
        return new Vector2Int( Mathf.RoundToInt( 坐标.x * 2 ) , Mathf.RoundToInt( 坐标.y * 2 ) );
    }

    /// <summary>
    /// Returns null when no block is registered at that cell.
    /// </summary>
    public static GameObject 获取方块( Vector2 坐标 )
    {
        if ( 所有方块.ContainsKey( 方块坐标转存储坐标( 坐标 ) ) )
        {
            return 所有方块[方块坐标转存储坐标( 坐标 )];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Spawns the chosen character, points the camera at it, sets the portrait and builds 10 rows
    /// starting at y = 0.
    /// </summary>
    public static void 开始游戏( 人物信息 信息 )
    {
        GameObject 玩家 = Instantiate( 信息.人物 );
        Camera.main.GetComponent<摄像机跟随>().跟随对象 = 玩家;
        游玩界面.头像.设置头像( 信息.头像 );
        生成关卡( 0 , 10 );
    }

    /// <summary>
    /// Draws a float between 2² and 12² and rounds its square root, so the result stays within
    /// 2..12 and longer lengths are likelier: a draw of 50 gives √50 ≈ 7.07, which rounds to 7.
    /// </summary>
    public static int 获取地块生成长度()
    {
        return Mathf.RoundToInt( Mathf.Sqrt( Random.Range( Mathf.Pow( 地块最小长度 , 2 ) , Mathf.Pow( 地块最大长度 , 2 ) ) ) );
    }

    /// <summary>
    /// Sizes the tile's sprite and colliders to 长度. On water tiles, the 0.2-high collider becomes
    /// 长度 - 0.75 wide and the side colliders move to ±(长度/2 - 0.1875), which is ±2.8125 for 长度 6.
    /// The "水" child is sized to 长度 - 0.55, and other tiles get a 长度 × 0.5 collider.
    /// </summary>
    public static void 设置地块长度( GameObject 地块 , int 长度 )
    {
        if ( 地块.name.Contains( "水地" ) )
        {
            地块.GetComponent<SpriteRenderer>().size = new Vector2( 长度 , 1 );
            foreach ( BoxCollider2D 碰撞体 in 地块.GetComponents<BoxCollider2D>() )
            {
                if ( 碰撞体.size.y == 0.2f )
                {
                    碰撞体.size = new Vector2( 长度 - 0.75f , 0.2f );
                }
                else if ( 碰撞体.offset.x > 0 )
                {
                    碰撞体.offset = new Vector2( 长度 * 0.5f - 0.1875f , -0.25f );
                }
                else
                {
                    碰撞体.offset = new Vector2( 0.1875f - 长度 * 0.5f , -0.25f );
                }
            }
            Component 水 = 地块.transform.Find( "水" );
            水.GetComponent<SpriteRenderer>().size = new Vector2( 长度 - 0.55f , 1 );
            水.GetComponent<BoxCollider2D>().size = new Vector2( 长度 - 0.55f , 0.45f );
        }
        else
        {
            地块.GetComponent<SpriteRenderer>().size = new Vector2( 长度 , 1 );
            地块.GetComponent<BoxCollider2D>().size = new Vector2( 长度 , 0.5f );
        }
    }

    /// <summary>
    /// Builds 地数量 rows, 地间距 apart, going down from 起始Y坐标. Row 0 is grass of length 10, row 5 is
    /// grass with a 机器人, other multiples of 3 are pumpkin fields, and the rest pick grass, rock or
    /// water at random. It ends by starting the 刷猪 timer.
    /// </summary>
    public static void 生成关卡( float 起始Y坐标 , int 地数量 )
    {
        float x = 0;
        float y = 0;
        float 最小差值 = -1;
        float 最大差值 = 1;
        for ( int i = 0 ; i < 地数量 ; i++ )
        {
            Vector2 坐标 = new Vector2( x , 起始Y坐标 - 地间距 * i );
            地类型 地类型 = 地类型.草地;
            int 生成长度;
            朝向 朝向;
            if ( i == 0 )
            {
                地类型 = 地类型.草地;
            }
            else if ( i == 5 )
            {
                地类型 = 地类型.草地; // 机器人关卡
            }
            else if ( i % 3 == 0 )
            {
                地类型 = 地类型.南瓜地;
            }
            else
            {
                var 地类型组 = new 地类型[] { 地类型.草地 , 地类型.岩石地 , 地类型.水地 };
                地类型 = 地类型组[Random.Range( 0 , 地类型组.Length )];
            }
            if ( i == 0 )
            {
                生成长度 = 地块最大长度 - 2;
            }
            else
            {
                生成长度 = 获取地块生成长度();
            }
            switch ( 地类型 )
            {
                case 地类型.草地:
                    // Places blocks every 0.5 units from -长度/2 to +长度/2 inclusive, then a lower
                    // row short by one block at each end: 长度 4 gives 9 blocks on top and 7
                    // beneath.
                    for ( float j = -(生成长度 / 2f) ; j <= (生成长度 / 2f) ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/土块" ) , 坐标 + Vector2.right * j , Quaternion.identity );
                        Instantiate( Resources.Load<GameObject>( "方块/草" ) , 坐标 + Vector2.right * j + Vector2.up * 0.5f , Quaternion.identity );
                    }
                    for ( float j = -(生成长度 / 2f) + 0.5f ; j <= (生成长度 / 2f) - 0.5f ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/土块" ) , 坐标 + Vector2.right * j + Vector2.down * 0.5f , Quaternion.identity );
                    }
                    break;
                case 地类型.岩石地:
                    for ( float j = -(生成长度 / 2f) ; j <= (生成长度 / 2f) ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/岩石块" ) , 坐标 + Vector2.right * j , Quaternion.identity );
                    }
                    for ( float j = -(生成长度 / 2f) + 0.5f ; j <= (生成长度 / 2f) - 0.5f ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/岩石块" ) , 坐标 + Vector2.right * j + Vector2.down * 0.5f , Quaternion.identity );
                    }
                    break;
                case 地类型.水地:
                    for ( float j = -(生成长度 / 2f) ; j <= (生成长度 / 2f) ; j += 0.5f )
                    {
                        // Only positions at least 1 unit in from each end are water, so the pool
                        // has a rim of two rock blocks on each side.
                        if ( j >= -生成长度 / 2f + 1 && j <= 生成长度 / 2f - 1 )
                        {
                            Instantiate( Resources.Load<GameObject>( "方块/水块" ) , 坐标 + Vector2.right * j , Quaternion.identity );
                        }
                        else
                        {
                            Instantiate( Resources.Load<GameObject>( "方块/岩石块" ) , 坐标 + Vector2.right * j , Quaternion.identity );
                        }
                    }
                    for ( float j = -(生成长度 / 2f) + 0.5f ; j <= (生成长度 / 2f) - 0.5f ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/岩石块" ) , 坐标 + Vector2.right * j + Vector2.down * 0.5f , Quaternion.identity );
                    }
                    break;
                case 地类型.南瓜地:
                    for ( float j = -(生成长度 / 2f) ; j <= (生成长度 / 2f) ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/土块" ) , 坐标 + Vector2.right * j , Quaternion.identity );
                        Instantiate( Resources.Load<GameObject>( "方块/草" ) , 坐标 + Vector2.right * j + Vector2.up * 0.5f , Quaternion.identity );
                    }
                    for ( float j = -(生成长度 / 2f) + 0.5f ; j <= (生成长度 / 2f) - 0.5f ; j += 0.5f )
                    {
                        Instantiate( Resources.Load<GameObject>( "方块/土块" ) , 坐标 + Vector2.right * j + Vector2.down * 0.5f , Quaternion.identity );
                    }
                    // One pumpkin sits at the row's centre, just above the surface.
                    Instantiate( Resources.Load<GameObject>( "食物/南瓜" ) , 坐标 + Vector2.up * 0.25f , Quaternion.identity );
                    break;
                default:
                    break;
            }
            // Row 0 is the starting platform and gets no monsters. Other rows get two 黏液爬行者 and,
            // independently, a 1-in-3 chance for each of the next three types, because
            // Random.Range(1, 4) returns 1, 2 or 3.
            if ( i != 0 )
            {
                for ( int j = 0 ; j < 2 ; j++ )
                {
                    Instantiate( Resources.Load<GameObject>( "怪物/黏液爬行者" ) , 坐标 + Vector2.right * Random.Range( -2f , 2f ) + Vector2.up * 0.25f , Quaternion.identity );
                }
                if ( Random.Range( 1 , 4 ) == 1 )
                {
                    Instantiate( Resources.Load<GameObject>( "怪物/树精怪" ) , 坐标 + Vector2.right * Random.Range( -2f , 2f ) + Vector2.up * 0.25f , Quaternion.identity );
                }
                if ( Random.Range( 1 , 4 ) == 1 )
                {
                    Instantiate( Resources.Load<GameObject>( "怪物/火焰怪" ) , 坐标 + Vector2.right * Random.Range( -2f , 2f ) + Vector2.up * 0.25f , Quaternion.identity );
                }
                if ( Random.Range( 1 , 4 ) == 1 )
                {
                    Instantiate( Resources.Load<GameObject>( "怪物/云朵怪" ) , 坐标 + Vector2.right * Random.Range( -2f , 2f ) + Vector2.up * 0.25f , Quaternion.identity );
                }
                if ( i == 5 )
                {
                    Instantiate( Resources.Load<GameObject>( "怪物/机器人" ) , 坐标 + Vector2.right * Random.Range( -2f , 2f ) + Vector2.up * 0.25f , Quaternion.identity );
                }
            }
            // Row offsets follow a random walk: y drifts by up to ±1 per row and accumulates into
            // x, and its sign picks 朝向. x then shifts by half the row length times the integer
            // value of 朝向.
            y += Random.Range( 最小差值 , 最大差值 );
            x += y;
            if ( y > 0 )
            {
                朝向 = 朝向.右;
            }
            else if ( y < 0 )
            {
                朝向 = 朝向.左;
            }
            else
            {
                朝向 = Random.Range( 1 , 3 ) == 1 ? 朝向.左 : 朝向.右;
            }
            x += (int)朝向 * (float)生成长度 / 2;
        }
        刷猪();
    }
    public 属性条 玩家生命条;
    public 属性条 玩家饥饿条;
    public 属性条 玩家能量条;
    public GameObject 菜单;
    public GameObject 失败界面;
    public List<人物信息> _可选人物;

    /// <summary>
    /// Handle to the pending 刷猪 timer, kept so scene changes can stop it.
    /// </summary>
    private static Wait 刷猪Wait = null;


    public static void 打开菜单()
    {
        实例._打开菜单();
    }
    public static void 关闭菜单()
    {
        实例._关闭菜单();
    }
    public static void 重新开始()
    {
        实例._重新开始();
    }
    public static void 回到主菜单()
    {
        实例._回到主菜单();
    }
    public static void 设置失败界面开关( bool 开关 )
    {
        实例._设置失败界面开关( 开关 );
    }
    /// <summary>
    /// Pauses by setting timeScale to 0; _关闭菜单 restores it to 1.
    /// </summary>
    public void _打开菜单()
    {
        Time.timeScale = 0;
        菜单.SetActive( true );
    }
    public void _关闭菜单()
    {
        Time.timeScale = 1;
        菜单.SetActive( false );
    }
    /// <summary>
    /// Closes the menu first because timeScale carries over into the loaded scene, then stops the
    /// 刷猪 timer before the load.
    /// </summary>
    public void _重新开始()
    {
        _关闭菜单();
        if(刷猪Wait != null )
        {
            刷猪Wait.Stop();
        }
        SceneManager.LoadScene( "游玩场景" );
    }
    public void _回到主菜单()
    {
        _关闭菜单();
        if ( 刷猪Wait != null )
        {
            刷猪Wait.Stop();
        }
        SceneManager.LoadScene( "主菜单" );
    }
    public void _设置失败界面开关( bool 开关 )
    {
        失败界面.SetActive( 开关 );
    }

    /// <summary>
    /// Counts colliders whose object name contains "野猪" inside a 10×10 box at the origin. When
    /// fewer than 2 are found, it spawns one at a random x in [-4, 4]. It then reschedules itself
    /// every 15 s.
    /// </summary>
    private static void 刷猪()
    {
        int 野猪数 = 0;
        foreach ( Collider2D 碰撞体 in Physics2D.OverlapBoxAll( Vector2.zero , new Vector2( 10 , 10 ) , 0 ) )
        {
            if ( 碰撞体.gameObject.name.Contains( "野猪" ) )
            {
                野猪数++;
            }
        }
        if ( 野猪数 < 2 )
        {
            Instantiate( Resources.Load<GameObject>( "中立生物/野猪" ) , Vector3.zero + Vector3.right * Random.Range( -4f , 4f ) , Quaternion.identity );
        }
        刷猪Wait = Wait.Seconds( 15 , 刷猪 ).Start();
    }
    /// <summary>
    /// Registers the singleton and copies the inspector list into the static 可选人物.
    /// </summary>
    void Awake()
    {
        实例 = this;
        可选人物 = _可选人物;
    }
    // Use this for initialization
    void Start()
    {
    }
}
