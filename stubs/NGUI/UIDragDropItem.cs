// Stand-in for NGUI's UIDragDropItem: the base of a draggable item, driven by the OnDragStart /
// OnDrag(Vector2) / OnDragEnd events that UICamera.Notify delivers. The one item here (BlockBtn)
// handles all three itself, so the base's own drag-and-drop is left out.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected virtual void Start()
    {
    }

    protected virtual void OnDragStart()
    {
    }

    protected virtual void OnDrag(Vector2 delta)
    {
    }

    protected virtual void OnDragEnd()
    {
    }
}
