/*
 * Makes a dragged item snap into place when released: on a grid cell it moves into that cell, on
 * another item the two swap cells, and anywhere else it returns to the centre of its own cell.
 */
using UnityEngine;

public class NGUIBkPkDrag : UIDragDropItem {

	public string BackPackItemTag;

	public string GridTag;
	protected override void OnDragDropRelease(GameObject surface)
	{
		base.OnDragDropRelease(surface);
		if (surface.tag == GridTag) {
			transform.parent = surface.transform;
			transform.localPosition = Vector3.zero;
		} else if (surface.tag == BackPackItemTag) {
			// The target's parent is saved before reparenting so the two items can trade cells.
			Transform parentImage = surface.transform.parent;
			surface.transform.parent = transform.parent;
			transform.parent = parentImage;

			surface.transform.localPosition = transform.localPosition = Vector3.zero;
		} else {
			transform.localPosition = Vector3.zero;
		}

	}
}
