using UnityEngine;

// What the global button bar and info bar share: showing, hiding and turning their buttons on and off.
public class PTGlobalBar : MonoBehaviour
{
	public void Show(bool bImmediate)
	{
		gameObject.SetActive(true);
	}

	public void Hide(bool bImmediate)
	{
		gameObject.SetActive(false);
	}

	public void EnableControls()
	{
		SetControls(true);
	}

	public void DisableControls()
	{
		SetControls(false);
	}

	private void SetControls(bool bEnabled)
	{
		foreach (UIScreenButton button in GetComponentsInChildren<UIScreenButton>(true))
			button.isEnabled = bEnabled;
	}
}
