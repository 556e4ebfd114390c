/*
 * Stand-in for the Unity engine (UnityEngine): the namespace UnityEngine.SocialPlatforms, which
 * CameraOrbit imports and uses nothing of. A namespace shows in a library only through a type.
 */
namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}
