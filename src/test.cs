/*
 * Each frame after updates, when the target widget has a draw call, every material on this
 * object's child renderers gets that draw call's render queue plus one, so they draw just after
 * the widget.
 */
using UnityEngine;

public class test : MonoBehaviour {
	
	public UIWidget InFrontOfWidget;
	
	
	void LateUpdate ()
	{
		if (InFrontOfWidget != null && InFrontOfWidget.drawCall != null)
		{
			int newRenderQueue = InFrontOfWidget.drawCall.renderQueue + 1;

			// Fix this object's material
			Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
			for (int i=0; i<renders.Length; i++)
			{
				for (int j=0; j<renders[i].materials.Length; j++)
				{
					renders[i].materials[j].renderQueue = newRenderQueue;
				}
			}
		}
	}
}
