// Stand-in for NGUI's UIDragDropItem: driven by the OnDragStart / OnDrag(Vector2) / OnDragEnd
// events that UICamera.Notify delivers; by default the item follows the drag.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    protected bool mDragging;

    protected virtual void Start()
    {
    }

    protected virtual void OnDragStart()
    {
        if (!enabled || mDragging)
        {
            return;
        }
        mDragging = true;
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (mDragging && enabled)
        {
            OnDragDropMove(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (!mDragging || !enabled)
        {
            return;
        }
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropMove(Vector2 delta)
    {
        transform.localPosition += (Vector3)delta;
    }

    // surface is the object under the pointer when the drag ends.
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd()
    {
    }
}
