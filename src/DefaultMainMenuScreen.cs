/// <summary>
/// The engine's main-menu screen: it hands on to the game's own main menu.
/// </summary>
public class DefaultMainMenuScreen : UFEScreen
{
	public override void OnShow()
	{
		base.OnShow();
		UFEBridgeScript.instance.mainMenuCalled();
	}
}
