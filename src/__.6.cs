/*
 * Keeps each block snapped to a half-unit grid and registered in 全局.所有方块 from Start until it is
 * destroyed. Whenever a block appears, is destroyed or is selected in the editor, 刷新方块突出显示状态
 * revisits the blocks within two units. For each one it recomputes the shadow flag, the slope
 * sprite and collider, and the edge highlights from which half-unit neighbours exist. 摧毁 plays the
 * break effect and destroys the object. OnDestroy then unregisters the block, refreshes the area
 * and removes the block above if that block may not hang in the air, which can cascade up a
 * column.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class 方块 : MonoBehaviour
{
    /// <summary>
    /// When set, this block is destroyed by the OnDestroy of the block directly beneath it.
    /// </summary>
    public bool 不可悬空;

    public float 硬度 = 125f;

    /// <summary>
    /// Shader float names for the eight edges, clockwise from upper left; in 默认 mode the refresh
    /// loops over all of them, and 凸出 mode sets the same names one by one.
    /// </summary>
    [HideInInspector] public static string[] 所有方向变量名 = new[]
        { "_LeftUp", "_Up", "_RightUp", "_Right", "_RightDown", "_Down", "_LeftDown", "_Left" };

    /// <summary>
    /// 默认 shows every edge highlight; 凸出 shows only the edges whose neighbouring cell is empty.
    /// </summary>
    public enum 方块拼接模式
    {
        默认,
        凸出
    }

    public 方块拼接模式 拼接模式;
    /// <summary>
    /// When set, _ShadowDisplay stays 0 on this block whatever lies below it.
    /// </summary>
    public bool 不渲染阴影;

    /// <summary>
    /// Optional sprite for the break fragments; when it is null the fragment prefab keeps its own
    /// sprite.
    /// </summary>
    public Sprite 摧毁贴图;

    /// <summary>
    /// Sets one edge flag to 1 or 0 on every material of every child renderer, inactive ones
    /// included; materials without that float are skipped. Going through renderer.materials puts
    /// the change on this renderer's own material instances, not on the shared asset.
    /// </summary>
    public void 设置突出显示(string 方向变量名, bool 显示)
    {
        foreach (var 渲染器 in GetComponentsInChildren<Renderer>(true))
        {
            var materials = 渲染器.materials;
            foreach (var 材质 in materials)
                if (材质.HasFloat(方向变量名))
                    材质.SetFloat(方向变量名, 显示 ? 1 : 0);
        }
    }

    public void 刷新方块突出显示状态()
    {
        // Probes a 4 by 4 unit square around this block in half-unit steps, 9 by 9 = 81 cells with
        // this block included. Once Start has snapped positions to multiples of 0.5, the half
        // steps add without rounding error, so each probe lands on a grid position.
        for (var x = transform.position.x - 2; x <= transform.position.x + 2; x += 0.5f)
        for (var y = transform.position.y - 2; y <= transform.position.y + 2; y += 0.5f)
        {
            var 方块面板 = 全局.获取方块(new Vector2(x, y));
            if (方块面板)
            {
                foreach (var 渲染器 in 方块面板.GetComponentsInChildren<Renderer>())
                {
                    var materials = 渲染器.materials;
                    foreach (var 材质 in materials)
                        if (方块面板.GetComponent<方块>().不渲染阴影)
                            材质.SetFloat("_ShadowDisplay", 0);
                        else
                            材质.SetFloat("_ShadowDisplay",
                                 //是下面的方块才渲染阴影
                                 全局.获取方块((Vector2)方块面板.transform.position + Vector2.down * 0.5f)
                                     ? 0
                                     : 1);
                }

                //斜面相关
                if (方块面板.GetComponent<斜面>())
                    if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.left * 0.5f))
                    {
                        // Reached for a 斜面 block whose left cell is empty. An empty cell below is
                        // checked before an empty cell above, so with both empty the block takes
                        // the lower-left slope. The collider keeps the corners at ±0.25, which is
                        // half the 0.5 cell. Here those corners are top-left, top-right and
                        // bottom-right, so bottom-left is cut away. Blocks without a
                        // PolygonCollider2D change only their sprite.
                        if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.down * 0.5f))
                        {
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().左下斜贴图;
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(-0.25f, 0.25f),
                                    new Vector2(0.25f, 0.25f),
                                    new Vector2(0.25f, -0.25f)
                                });
                        }
                        else if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.up * 0.5f))
                        {
                            // Left and above empty, below filled: the collider drops the top-left
                            // corner.
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().左上斜贴图;
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(0.25f, 0.25f),
                                    new Vector2(0.25f, -0.25f),
                                    new Vector2(-0.25f, -0.25f)
                                });
                        }
                        else
                        {
                            // Left empty but the cells above and below filled: the full sprite and
                            // the whole 0.5 square as the collider.
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().完整贴图;
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(-0.25f, 0.25f),
                                    new Vector2(0.25f, 0.25f),
                                    new Vector2(0.25f, -0.25f),
                                    new Vector2(-0.25f, -0.25f)
                                });
                        }
                    }
                    else if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.right * 0.5f))
                    {
                        // Left filled, right empty: the mirror of the left-side cases. This is
                        // checked only after the left side, so a block with both sides empty
                        // always takes a left-side shape.
                        if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.down * 0.5f))
                        {
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().右下斜贴图;
                            // Lower-right slope: the collider drops the bottom-right corner.
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(-0.25f, 0.25f),
                                    new Vector2(0.25f, 0.25f),
                                    new Vector2(-0.25f, -0.25f)
                                });
                        }
                        else if (!全局.获取方块((Vector2)方块面板.transform.position + Vector2.up * 0.5f))
                        {
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().右上斜贴图;
                            // Upper-right slope: the collider drops the top-right corner.
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(-0.25f, 0.25f),
                                    new Vector2(0.25f, -0.25f),
                                    new Vector2(-0.25f, -0.25f)
                                });
                        }
                        else
                        {
                            方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                                方块面板.GetComponent<斜面>().完整贴图;
                            if (方块面板.GetComponent<PolygonCollider2D>())
                                方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                                {
                                    new Vector2(-0.25f, 0.25f),
                                    new Vector2(0.25f, 0.25f),
                                    new Vector2(0.25f, -0.25f),
                                    new Vector2(-0.25f, -0.25f)
                                });
                        }
                    }
                    else
                    {
                        // Both side cells filled: always the full square, whatever lies above or
                        // below.
                        方块面板.transform.Find("模型/模型").GetComponent<SpriteRenderer>().sprite =
                            方块面板.GetComponent<斜面>().完整贴图;
                        if (方块面板.GetComponent<PolygonCollider2D>())
                            方块面板.GetComponent<PolygonCollider2D>().SetPath(0, new Vector2[]
                            {
                                new Vector2(-0.25f, 0.25f),
                                new Vector2(0.25f, 0.25f),
                                new Vector2(0.25f, -0.25f),
                                new Vector2(-0.25f, -0.25f)
                            });
                    }

                // 默认 mode shows all eight edges regardless of neighbours.
                if (方块面板.GetComponent<方块>().拼接模式 == 方块拼接模式.默认)
                    foreach (var 方向变量名 in 所有方向变量名)
                        方块面板.GetComponent<方块>().设置突出显示(方向变量名, true);
                // Each edge shows only while the cell half a unit away in that direction,
                // diagonals included, is empty. For example, a block whose only neighbour is on
                // its right shows seven edges and hides _Right.
                if (方块面板.GetComponent<方块>().拼接模式 == 方块拼接模式.凸出)
                {
                    方块面板.GetComponent<方块>().设置突出显示("_LeftUp",
                        全局.获取方块((Vector2)方块面板.transform.position + (Vector2.left + Vector2.up) * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_Up",
                        全局.获取方块((Vector2)方块面板.transform.position + Vector2.up * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_RightUp",
                        全局.获取方块((Vector2)方块面板.transform.position + (Vector2.right + Vector2.up) * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_Right",
                        全局.获取方块((Vector2)方块面板.transform.position + Vector2.right * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_RightDown",
                        全局.获取方块((Vector2)方块面板.transform.position + (Vector2.right + Vector2.down) * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_Down",
                        全局.获取方块((Vector2)方块面板.transform.position + Vector2.down * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_LeftDown",
                        全局.获取方块((Vector2)方块面板.transform.position + (Vector2.left + Vector2.down) * 0.5f) == null);
                    方块面板.GetComponent<方块>().设置突出显示("_Left",
                        全局.获取方块((Vector2)方块面板.transform.position + Vector2.left * 0.5f) == null);
                }
            }
        }
    }

    /// <summary>
    /// Spawns one fragment for each cut texture under Resources 方块破碎分割/分割图 and gives it that
    /// texture as _CutTex. Each fragment gets a push of 50 to 125 in a random direction, waits 0.4
    /// s, fades over 0.35 s, and is destroyed when the fade completes.
    /// </summary>
    public void 摧毁()
    {
        foreach (var 分割贴图 in Resources.LoadAll<Texture2D>("方块破碎分割/分割图"))
        {
            var 碎片 = Instantiate(Resources.Load<GameObject>("方块破碎分割/方块破碎"), transform.position,
                Quaternion.identity);

            if (摧毁贴图 != null) 碎片.GetComponent<SpriteRenderer>().sprite = 摧毁贴图;

            碎片.GetComponent<SpriteRenderer>().material.SetTexture("_CutTex", 分割贴图);

            var rad = Random.Range(0, Mathf.PI * 2);
            var force = Random.Range(50f, 125f);
            碎片.GetComponent<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * force);

            碎片.GetComponent<SpriteRenderer>().DOFade(0f, 0.35f).SetDelay(0.4f).onComplete = () => { Destroy(碎片); };
        }

        // Destroying the block triggers OnDestroy, which does the grid bookkeeping and the
        // neighbour refresh.
        Destroy(gameObject);
    }

    private void Start()
    {
        // Snaps to the nearest multiple of 0.5 by rounding twice the coordinate: x 1.3 gives
        // Round(2.6) = 3, which becomes 1.5. The neighbour probes in this class use exact
        // half-unit offsets from these positions.
        transform.position = new Vector2(Mathf.Round(transform.position.x * 2) / 2,
            Mathf.Round(transform.position.y * 2) / 2);
        // Registers only after snapping, so the key matches the position that neighbours probe;
        // the refresh then updates this block and the blocks around it.
        全局.所有方块.Add(全局.方块坐标转存储坐标(transform.position), gameObject);

        刷新方块突出显示状态();
    }

    private void OnDestroy()
    {
        // Unregisters before refreshing, so the neighbours see this cell as empty when they
        // recompute shadows, slopes and edges.
        全局.所有方块.Remove(全局.方块坐标转存储坐标(transform.position));

        刷新方块突出显示状态();

        // Only the block directly above is checked; that block's own OnDestroy repeats the check
        // further up.
        if (
            //摧毁悬空方块
            全局.获取方块((Vector2)transform.position + Vector2.up * 0.5f))
            if (
                全局.获取方块((Vector2)transform.position + Vector2.up * 0.5f).GetComponent<方块>().不可悬空)
                Destroy(全局.获取方块((Vector2)transform.position + Vector2.up * 0.5f));
    }

    /// <summary>
    /// Runs the same area refresh each time the editor draws gizmos for the selected block.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        刷新方块突出显示状态();
    }
}
