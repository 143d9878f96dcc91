// Plain stand-in for SL.BetterUnity: nothing of it is called; this only lets `using SL.BetterUnity;` compile.
namespace SL.BetterUnity
{
    internal static class Marker { }
}
