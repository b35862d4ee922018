// Stand-in for NGUI's UISprite (the NGUI widgets): the name of the sprite it draws.
using UnityEngine;

public class UISprite : Component
{
    public string spriteName = "";
    public float alpha = 1.0f;

    public void MarkAsChanged()
    {
    }

    public void MakePixelPerfect()
    {
    }
}
