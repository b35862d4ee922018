// Stand-in for NGUI's DragDropItem (the NGUI widgets): a press lifts the item into DragDropRoot;
// the release drops it into the object under the pointer, or back where it was.
using UnityEngine;

public class DragDropItem : MonoBehaviour
{
    private Transform mpHome;

    public void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mpHome = transform.parent;
            transform.parent = GameObject.Find("DragDropRoot").transform;
        }
        else if (mpHome != null)
        {
            RaycastHit hit;
            bool bHit = Physics.Raycast(new Ray(Input.mousePosition), out hit) && hit.collider.gameObject != gameObject;
            transform.parent = bHit ? hit.collider.gameObject.transform : mpHome;
            mpHome = null;
        }
    }
}
