/*
 * Flies along its local +x axis at 速度 from Start and destroys itself once it is farther than 射程
 * from 发射位置. 射程 is hidden in the Inspector, so the spawner must set it; at 0 the projectile is
 * destroyed as soon as it moves.
 */
using UnityEngine;

public class 直线投掷物 : 投掷物
{
    [HideInInspector] public float 射程;

    protected override void Start()
    {
        base.Start();

        GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.right) * 速度;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (Vector2.Distance(transform.position, 发射位置) > 射程)
            Destroy(gameObject);
    }
}
