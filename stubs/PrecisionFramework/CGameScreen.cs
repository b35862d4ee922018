// Replacement for PrecisionFramework's CGameScreen (the UI framework): the base of every screen
// and overlay. Its OnPress passes the press on to the shown overlays.
using UnityEngine;

namespace PrecisionFramework.UI
{
    public class CGameScreen : MonoBehaviour
    {
        public virtual void OnClick()
        {
        }

        public virtual void OnMouseOver()
        {
        }

        public virtual void OnMouseOut()
        {
        }

        public virtual void OnPress()
        {
            foreach (GameObject pOverlay in CUIManager.GetShownOverlays())
            {
                CGameScreen pScreen = pOverlay.GetComponent<CGameScreen>();
                if (pOverlay.active && pScreen != null && pScreen != this)
                    pScreen.OnPress();
            }
        }

        public virtual void OnRelease()
        {
        }

        public virtual void OnDoubleClick()
        {
        }
    }
}
