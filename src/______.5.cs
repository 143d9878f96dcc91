/*
 * Projectile that sets its Rigidbody2D velocity to 发射方向力度 once at start and then leaves the motion
 * to physics.
 */
using DG.Tweening;
using UnityEngine;

public class 抛物线投掷物 : 投掷物
{
    [HideInInspector] public Vector2 发射方向力度;
    protected override void Start()
    {
        base.Start();
        GetComponent<Rigidbody2D>().velocity = 发射方向力度;
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }
}
