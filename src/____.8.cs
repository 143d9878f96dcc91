/*
 * Sets up a firework particle effect. Start picks one of seven colours at random and applies it to
 * this particle system's texture, to the 白粒子 child's texture and to the 发光 child's start colour.
 * On every physics step afterwards, each live particle of the main and 白粒子 systems is turned to
 * point along its velocity, offset by 粒子旋转 degrees.
 */
using System.Collections.Generic;
using UnityEngine;

public class 烟花特效 : MonoBehaviour
{
    private List<ParticleSystem> particleSystems = new List<ParticleSystem>();

    /// <summary>
    /// Each name here must also be a key of 粒子颜色值 and must match the texture files 烟花粒子-{name} and
    /// 烟花粒子-{name}白 under Resources.
    /// </summary>
    private readonly string[] 粒子颜色组 = new[] { "红", "黄", "绿", "青", "蓝", "紫", "粉" };

    /// <summary>
    /// Each hue is paired with saturation 0.5 and full value.
    /// </summary>
    private readonly Dictionary<string, Color> 粒子颜色值 = new Dictionary<string, Color>
    {
        ["红"] = Color.HSVToRGB(0f, 0.5f, 1f),
        ["黄"] = Color.HSVToRGB(0.1388889f, 0.5f, 1f),
        ["绿"] = Color.HSVToRGB(0.33333334f, 0.5f, 1f),
        ["青"] = Color.HSVToRGB(0.5f, 0.5f, 1f),
        ["蓝"] = Color.HSVToRGB(0.5833333f, 0.5f, 1f),
        ["紫"] = Color.HSVToRGB(0.75f, 0.5f, 1f),
        ["粉"] = Color.HSVToRGB(0.8888889f, 0.5f, 1f)
    };

    [SerializeField] private float 粒子旋转;

    private void 旋转粒子()
    {
        foreach (var particleSystem in particleSystems)
        {
            var tempParticles = new ParticleSystem.Particle[1000];

            var numParticlesAlive = particleSystem.GetParticles(tempParticles);

            // Atan2 takes x before y, so the angle is measured from straight up: a velocity of (0,
            // 1) gives 0 degrees and (1, 0) gives 90, before 粒子旋转 is added.
            for (var i = 0; i < numParticlesAlive; i++)
                tempParticles[i].rotation3D = new Vector3(0,
                                                  0,
                                                  Mathf.Atan2(tempParticles[i].velocity.x,
                                                      tempParticles[i].velocity.y)
                                                  * Mathf.Rad2Deg
                                              + 粒子旋转);

            particleSystem.SetParticles(tempParticles, numParticlesAlive);
        }
    }

    private void Start()
    {
        particleSystems.Add(GetComponent<ParticleSystem>());
        particleSystems.Add(transform.Find("白粒子").GetComponent<ParticleSystem>());

        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to 6.
        var 粒子颜色 = 粒子颜色组[Random.Range(0, 粒子颜色组.Length)];

        GetComponent<Renderer>().material.mainTexture =
            Resources.Load<Texture2D>($"烟花粒子/烟花粒子-{粒子颜色}");

        transform.Find("白粒子").GetComponent<Renderer>().material.mainTexture =
            Resources.Load<Texture2D>($"烟花粒子/烟花粒子-{粒子颜色}白");

        // main is a struct handle, but setting startColor on it changes the 发光 system directly.
        var main = transform.Find("发光").GetComponent<ParticleSystem>().main;
        main.startColor = 粒子颜色值[粒子颜色];
    }

    private void FixedUpdate()
    {
        旋转粒子();
    }
}
