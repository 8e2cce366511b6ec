using UnityEngine;

// Global, as six of its users call it with no using of com.ixtaro.unity.utils (see Namespaces.cs).
public class UnityUtils
{
	public static void DestroyAllChildren(GameObject parent)
	{
		if (parent == null)
		{
			return;
		}
		Transform t = parent.transform;
		// Destroy is deferred to the end of the frame, so childCount still includes these children
		// until then.
		for (int i = t.childCount - 1; i >= 0; i--)
		{
			Object.Destroy(t.GetChild(i).gameObject);
		}
	}
}
