/*
 * Reads player input every frame and forwards it to the sibling movement, combat, skill and eating
 * components cached in Start. Start also registers the object as 全局.玩家. Desktop devices steer with
 * the raw Horizontal and Vertical axes, and handheld devices steer with the flags in 玩家输入. Both
 * paths turn the character and pass the direction in local space. The action keys are checked on
 * every device, alongside the matching 玩家输入 flags.
 */
using UnityEngine;

public class 玩家控制 : MonoBehaviour
{
    private 移动跳跃 移动跳跃;
    private 战斗 战斗;
    private 角色技能 角色技能;
    private 食者 食者;

    private void Start()
    {
        全局.玩家 = gameObject;
        移动跳跃 = GetComponent<移动跳跃>();
        战斗 = GetComponent<战斗>();
        角色技能 = GetComponent<角色技能>();
        食者 = GetComponent<食者>();
    }

    private void Update()
    {
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            // Facing changes only on non-zero input, so releasing the keys keeps the last facing.
            if (Input.GetAxisRaw("Horizontal") < 0) 移动跳跃.转向(朝向.左);
            else if (Input.GetAxisRaw("Horizontal") > 0) 移动跳跃.转向(朝向.右);
            移动跳跃.开始移动(transform.InverseTransformDirection(new Vector2(Input.GetAxisRaw("Horizontal"),
                Input.GetAxisRaw("Vertical"))));
        }

        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            // Pressing left and right together cancels to a zero vector, while the facing ends on
            // the right because that check runs second.
            var movement_vec = Vector2.zero;
            if (玩家输入.获取输入(输入类型.向左移动))
            {
                移动跳跃.转向(朝向.左);

                movement_vec += Vector2.left;
            }

            if (玩家输入.获取输入(输入类型.向右移动))
            {
                移动跳跃.转向(朝向.右);
                movement_vec += Vector2.right;
            }

            if (玩家输入.获取输入(输入类型.向上移动)) movement_vec += Vector2.up;
            if (玩家输入.获取输入(输入类型.向下移动)) movement_vec += Vector2.down;

            // Converted into local space, as on desktop.
            移动跳跃.开始移动(transform.InverseTransformDirection(movement_vec));
        }

        // Jump fires once per W press, but on every frame while the 跳跃 flag stays true; attack,
        // skill and eating repeat for as long as their key or flag is held.
        if (Input.GetKeyDown(KeyCode.W) || 玩家输入.获取输入(输入类型.跳跃))
            移动跳跃.跳跃();
        if (Input.GetKey(KeyCode.J) || 玩家输入.获取输入(输入类型.攻击))
            战斗.攻击();

        if (Input.GetKey(KeyCode.L) || 玩家输入.获取输入(输入类型.技能))
            角色技能.激活技能(0);
        if (Input.GetKey(KeyCode.E) || 玩家输入.获取输入(输入类型.食用))
            食者.食用();

        // K spawns a 野猪 from Resources at the player's position.
        if (Input.GetKeyDown(KeyCode.K))
            Instantiate(Resources.Load<GameObject>("中立生物/野猪"), transform.position, Quaternion.identity);
    }
}
