// Stand-in for NGUI's UIButton (the NGUI widgets): the scripts only keep it.
using UnityEngine;

/// <summary>
/// Empty here, unlike NGUI's UIButton, which tints on hover and press.
/// </summary>
public class UIButton : Component
{
}
