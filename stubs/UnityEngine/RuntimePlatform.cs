// Stand-in for UnityEngine.RuntimePlatform (the Unity engine).
namespace UnityEngine
{
    /// <summary>
    /// Only three of Unity's platforms are listed here.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        Android
    }
}
