// Plain stand-in for URP's 2D light (UnityEngine.Rendering.Universal.Light2D): keeps its outer radius.
namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float pointLightOuterRadius = 1;
    }
}
