using UnityEngine;

public class PTGlobalButtonBar : PTGlobalBar
{
	private static PTGlobalButtonBar s_Instance = null;

	public static PTGlobalButtonBar GetInstance()
	{
		return s_Instance;
	}

	private void Awake()
	{
		s_Instance = this;
	}

	public Transform GetRootTransform()
	{
		return transform;
	}

	// Only the content of the screen with focus shows; a bar still waiting to go back to its screen is hidden.
	public void SetContent(GameObject content)
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(child.gameObject == content);
	}
}
