/*
 * An animator state behaviour that adds nothing to StateMachineBehaviour.
 */
using UnityEngine;

public class 状态_攻击 : StateMachineBehaviour
{
}
