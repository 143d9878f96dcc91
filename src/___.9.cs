/*
 * Fades the child materials' "_AlphaMult" from 0 to 1 over one second, slides the object along its
 * local right axis, pulls nearby non-teammate rigidbodies toward an attraction point every physics
 * step, and damages whatever is in its trigger every 0.5 seconds. Trigger enter and exit maintain
 * the list that the damage timer reads. One second before 持续时间 it fades the materials back to 0
 * and destroys itself.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using SL.Wait;
using UnityEngine;

public class 龙卷风 : MonoBehaviour
{
	private void Start()
	{
		this.初始位置 = base.transform.position;
		foreach (global::UnityEngine.Renderer renderer in base.GetComponentsInChildren<global::UnityEngine.Renderer>())
		{
			foreach (Material material in renderer.materials)
			{
				if (material.HasFloat("_AlphaMult"))
				{
					material.SetFloat("_AlphaMult", 0f);
					DOTween.To(() => material.GetFloat("_AlphaMult"), delegate(float 值)
					{
						material.SetFloat("_AlphaMult", 值);
					}, 1f, 1f);
				}
			}
		}
		// The fade-out starts one second early so it finishes at 持续时间; if no material has
		// "_AlphaMult", nothing here destroys the object.
		Wait.Seconds(this.持续时间 - 1f, delegate()
		{
			foreach (global::UnityEngine.Renderer renderer2 in this.GetComponentsInChildren<global::UnityEngine.Renderer>())
			{
				foreach (Material material2 in renderer2.materials)
				{
					if (material2.HasFloat("_AlphaMult"))
					{
						DOTween.To(() => material2.GetFloat("_AlphaMult"), delegate(float 值)
						{
							material2.SetFloat("_AlphaMult", 值);
						}, 0f, 1f).onComplete = delegate()
						{
							UnityEngine.Object.Destroy(base.gameObject);
						};
					}
				}
			}
		}).Start();
		// Only X is tweened; with 移动距离 6 and 速度 3 the move takes 2 seconds.
		base.transform.DOMoveX(base.transform.TransformPoint(Vector3.right * this.移动距离).x, this.移动距离 / this.速度, false);
		Wait.Seconds(0.5f, delegate()
		{
			foreach (GameObject gameObject in this.碰撞到的角色)
			{
				if (gameObject && !global::全局.是队友(base.gameObject, gameObject) && gameObject.GetComponent<生命>())
				{
					// Each 0.5-second tick deals half of 每秒伤害, so 20 per second gives 10 per tick.
					gameObject.GetComponent<生命>().造成伤害(this.每秒伤害 * 0.5f, null);
				}
			}
		}).Repeat(0).Start();
	}

	private void FixedUpdate()
	{
		Vector2 vector = base.transform.TransformPoint(this.吸引位置);
		foreach (Collider2D collider2D in Physics2D.OverlapCircleAll(vector, this.吸引半径))
		{
			if (!global::全局.是队友(base.gameObject, collider2D.gameObject) && collider2D.GetComponent<Rigidbody2D>())
			{
				// With 吸引半径 4 and distance 2, the factor is 4 - (2/4)² = 3.75, multiplied by 吸引力
				// along the unit direction toward the attraction point.
				collider2D.GetComponent<Rigidbody2D>().AddForce(this.吸引力 * (this.吸引半径 - Mathf.Pow(Vector2.Distance(vector, collider2D.transform.position) / this.吸引半径, 2f)) * (vector - (Vector2)collider2D.transform.position).normalized, ForceMode2D.Force);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		// An object with several colliders is added once per collider, and each exit removes one
		// entry.
		this.碰撞到的角色.Add(collision.gameObject);
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		this.碰撞到的角色.Remove(collision.gameObject);
	}

	public float 速度;

	public float 移动距离;

	[Header("吸引")]
	public Vector2 吸引位置;

	public float 吸引半径;

	public float 吸引力;

	[Space]
	public float 每秒伤害;

	[Space]
	public float 持续时间;

	private Vector2 初始位置;

	private List<GameObject> 碰撞到的角色 = new List<GameObject>();

	private const float 伤害间隔 = 0.5f;
}
