/*
 * Resizes an NGUI sprite to the bounds of a child, then moves the child to the sprite's top-left
 * corner.
 */
using UnityEngine;

public static class UIMath
{
	public static void StretchSprite(UISprite container, Transform child, Vector4 padding, bool makePixelPerfect = true)
	{
		Transform cachedTransform = container.cachedTransform;
		Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(child);
		Vector3 localScale = cachedTransform.localScale;
		// Converts the child's world size into the container's local size by dividing by the
		// container's world scale. For example, a bounds width of 2 with lossy scale 0.01 and
		// localScale.x of 1 gives a width of 200.
		localScale.x *= bounds.size.x / cachedTransform.lossyScale.x;
		localScale.y *= bounds.size.y / cachedTransform.lossyScale.y;
		container.width = (int)localScale.x;
		container.height = (int)localScale.y;
		if (makePixelPerfect)
		{
			container.MakePixelPerfect();
		}
		Bounds bounds2 = NGUIMath.CalculateAbsoluteWidgetBounds(cachedTransform);
		// Places the child at the container's top-left in world space, using min x and max y; z
		// becomes 0.
		child.position = new Vector3(bounds2.min.x, bounds2.max.y);
	}

	public static void StretchLocalSprite(Transform parent, UISprite container, Transform child, Vector4 padding, Vector2 offectBounds)
	{
		Transform cachedTransform = container.cachedTransform;
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(parent, child);
		// offectBounds adds extra width and height to the child's bounds, which are measured in
		// parent space.
		container.width = (int)(offectBounds.x + bounds.size.x);
		container.height = (int)(offectBounds.y + bounds.size.y);
		Bounds bounds2 = NGUIMath.CalculateRelativeWidgetBounds(parent, cachedTransform);
		child.localPosition = new Vector3(bounds2.min.x, bounds2.max.y);
	}
}
