/*
 * Limits dragging to a normalized rect of full width and 0.7 height, binds the drag manager to the
 * main camera and attaches the transform to dragging. After 10 seconds it removes the transform's
 * drag listener.
 */
using UnityEngine;
using PRIDALIN;

public class DragDemo : MonoBehaviour {
	
	public Transform toAddDrgOnto;
	
	// Use this for initialization
	void Start () {
		
		TouchDragManager.Instance.Drag2DRectNormalized = new Rect(0, 0, 1, 0.7f);
		TouchDragManager.Instance.SetCamera(Camera.main);
        
        toAddDrgOnto.AddToCurrentlyDraggingObject();
        
		Invoke("RemoveDrag",10);
	}
    
	void RemoveDrag()
    {
		toAddDrgOnto.RemoveDragListener();
	}
}
