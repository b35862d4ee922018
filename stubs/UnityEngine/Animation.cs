// Stand-in for UnityEngine.Animation (the Unity engine): it remembers the clip it was told to play.
namespace UnityEngine
{
    public class Animation : Component
    {
        public string playing;

        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }
    }
}
