using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The drop zone of DraggableB: a drop here marks the part as dropped and shows the current part.
/// </summary>
public class DropZoneB : MonoBehaviour, IDropHandler
{
    public static bool dropped;

    public void OnDrop(PointerEventData eventData)
    {
        dropped = true;
        DraggableB.instance.EnableOriginal(DraggableB.instance.spriteNum);
    }
}
