// Stand-in for NGUI's UILabel (the NGUI widgets, which cannot be had here): a text.
using UnityEngine;

public class UILabel : Component
{
    /// <summary>
    /// Only stored here; NGUI's UILabel also draws it.
    /// </summary>
    public string text = "";
}
