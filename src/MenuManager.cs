/// <summary>
/// Which menu is up; the header's home button is ignored while characters load.
/// </summary>
public static class MenuManager
{
	public enum MenuState { MAIN_MENU, LOADING_CHARACTERS, PLAYER_POSTCUSTOM_MENU }
	public enum SubMenuState { MAIN_MENU }

	public static MenuState state = MenuState.MAIN_MENU;
	public static SubMenuState subState = SubMenuState.MAIN_MENU;
}
