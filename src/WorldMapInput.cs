/*
 * Forwards drags on this object, horizontal component only, and clicks to the world map controller
 * and its view.
 */
using UnityEngine;

public class WorldMapInput : MonoBehaviour
{
    private void OnDrag(Vector2 delta)
    {
        Common.AppInterface.GUIModule.WorldMapCtrl.DragMap(delta.x);
    }

    private void OnClick()
    {
        Common.AppInterface.GUIModule.WorldMapCtrl.View.ClickMap();
    }
}
