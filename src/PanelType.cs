/// <summary>
/// The main-menu panels that MainMenuUIHandler opens.
/// </summary>
public enum PanelType
{
	mainMenuPanel,
	sectionPanel,
	garagePanel,
	arenaSelectionPanel,
	tutorialPanel
}
