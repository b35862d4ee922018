// Replacement for PrecisionFramework's CUIManager (the UI framework, which cannot be had here):
// screens and overlays by name, each instantiated from the prefab registered under that name.
using System.Collections.Generic;
using UnityEngine;

namespace PrecisionFramework.UI
{
    /// <summary>
    /// Keeps one current screen, destroyed and cloned afresh from its prefab on every reload, and
    /// one instance per overlay name, cloned on first show and afterwards only toggled active; an
    /// overlay never shown gives null from GetOverlay.
    /// </summary>
    public static class CUIManager
    {
        public static Camera mpCamera = new Camera();

        private static GameObject mpCurrentScreen;
        private static string mcCurrentScreen;
        private static Dictionary<string, GameObject> mlOverlays = new Dictionary<string, GameObject>();

        public static GameObject GetCurrentScreen()
        {
            return mpCurrentScreen ? mpCurrentScreen : null;
        }

        public static bool IsActiveScreen(string sName)
        {
            return mpCurrentScreen && mcCurrentScreen == sName;
        }

        // the new screen is current before its Awake and OnEnable run
        public static void SetActiveScreenWithReload(string sName)
        {
            if (mpCurrentScreen)
                Object.DestroyImmediate(mpCurrentScreen);
            mcCurrentScreen = sName;
            mpCurrentScreen = ((GameObject)Resources.Load(sName)).Clone(null);
            mpCurrentScreen.Awaken();
        }

        // instantiated the first time, activated after
        public static void ShowOverlay(string sName)
        {
            GameObject pOverlay = GetOverlay(sName);
            if (pOverlay)
            {
                pOverlay.active = true;
                return;
            }
            pOverlay = ((GameObject)Resources.Load(sName)).Clone(null);
            mlOverlays[sName] = pOverlay;
            pOverlay.Awaken();
        }

        public static void HideOverlay(string sName)
        {
            GameObject pOverlay = GetOverlay(sName);
            if (pOverlay)
                pOverlay.active = false;
        }

        public static GameObject GetOverlay(string sName)
        {
            GameObject pOverlay;
            mlOverlays.TryGetValue(sName, out pOverlay);
            return pOverlay;
        }

        public static bool IsActiveOverlay(string sName)
        {
            GameObject pOverlay = GetOverlay(sName);
            return pOverlay && pOverlay.active;
        }

        internal static List<GameObject> GetShownOverlays()
        {
            List<GameObject> lShown = new List<GameObject>();
            foreach (GameObject pOverlay in mlOverlays.Values)
            {
                if (pOverlay && pOverlay.active)
                    lShown.Add(pOverlay);
            }
            return lShown;
        }
    }
}
