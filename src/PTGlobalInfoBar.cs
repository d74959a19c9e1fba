/*
 * The info bar sets a static instance in Awake, shows itself, then sets the visibility of its back
 * and buy buttons.
 */
using UnityEngine;

public class PTGlobalInfoBar : PTGlobalBar
{
	public GameObject BackButton;
	public GameObject BuyButton;

	private static PTGlobalInfoBar s_Instance = null;

	public static PTGlobalInfoBar GetInstance()
	{
		return s_Instance;
	}

	private void Awake()
	{
		s_Instance = this;
	}

	public void Show(bool bBackButton, bool bBuyButton, bool bImmediate)
	{
		Show(bImmediate);
		BackButton.SetActive(bBackButton);
		BuyButton.SetActive(bBuyButton);
	}
}
