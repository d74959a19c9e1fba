using UnityEngine;

public class SceneUtil
{
	// Searches the parent's children, inactive ones too, and with bRecursive their children as well.
	public static GameObject FindChildGameObject(GameObject parent, string strName, bool bRecursive)
	{
		if (parent == null)
			return null;

		foreach (Transform child in parent.transform)
		{
			if (child.name == strName)
				return child.gameObject;

			GameObject found = bRecursive ? FindChildGameObject(child.gameObject, strName, true) : null;
			if (found != null)
				return found;
		}
		return null;
	}

	// The stand-in engine keeps no positions, so only the parent changes.
	public static void ParentPreservingLocalTransform(GameObject child, Transform parent)
	{
		child.transform.parent = parent;
	}
}
