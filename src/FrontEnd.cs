using UnityEngine;

// The start: on the UI root, it sets the game going when the engine starts it.
public class FrontEnd : MonoBehaviour
{
	public static bool s_ReturningFromThirdParty;

	public UIScreen FirstScreen;

	private void Start()
	{
		GameData.GetInstance().Load();
		PTInAppPurchasing.Initialise();
		PTGPGServicesManager.GetInstance().Initialise();

		UIScreenManager.GetInstance().Init();
		UIScreenManager.GetInstance().ActivateScreen(FirstScreen);
	}
}
