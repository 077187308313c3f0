/// <summary>
/// A main-menu panel that MainMenuUIHandler tells when it has been opened.
/// </summary>
public interface IUIPanelInterface
{
	void panelEnabled();
}
