// Plain stand-ins for the smaller plug-ins: the ad wrapper API, the ad SDK's string decoder
// (sn.sequences), the Spine runtime's SkeletonAnimation, and DG.Tweening, which the scripts
// import and use nothing from.
using UnityEngine;

/// <summary>The ad wrapper: shows nothing and prints that an interstitial was asked for.</summary>
public static class API
{
    public static void ShowFull() => Engine.Print("ad: interstitial asked for");
}

namespace sn.sequences
{
    /// <summary>The ad SDK's string decoder: decodes nothing and returns its argument as it is.</summary>
    public static class Decrypt
    {
        public static string DecryptString(string value) => value;
    }
}

namespace Spine.Unity
{
    /// <summary>A component that keeps the animation it was told to play; nothing is drawn.</summary>
    public class SkeletonAnimation : MonoBehaviour
    {
        public string AnimationName;
    }
}

namespace DG.Tweening
{
    internal static class Placeholder { }
}
