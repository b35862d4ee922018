// Stand-in for NGUI's NGUITools (the NGUI widgets).
using UnityEngine;

/// <summary>
/// RandomRange clamps at max, since Random.value can return exactly 1.
/// </summary>
public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActiveRecursively(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        for (int i = 0; i < go.transform.childCount; i++)
            SetActive(go.transform.GetChild(i).gameObject, state);
    }

    // both ends included
    public static int RandomRange(int min, int max)
    {
        return System.Math.Min(max, min + (int)(UnityEngine.Random.value * (max - min + 1)));
    }
}
