// Stand-in for NGUI's UISpriteAnimation (the NGUI widgets): it remembers whether it plays.
using UnityEngine;

public class UISpriteAnimation : Component
{
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }
}
