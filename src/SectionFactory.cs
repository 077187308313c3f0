using System.Collections.Generic;

/// <summary>
/// The sections by key; their state comes from their levels through SectionModelController.
/// </summary>
public class SectionFactory
{
	/// <summary>
	/// Holds sections, despite the name.
	/// </summary>
	public Dictionary<string, SectionModelController> allLevelModelControllers;

	public void Init()
	{
		allLevelModelControllers = new Dictionary<string, SectionModelController>();
	}

	public void addLevelModelController(string key, SectionModelController controller)
	{
		allLevelModelControllers[key] = controller;
	}

	/// <summary>
	/// Null when no section has this key.
	/// </summary>
	public SectionModelController getLevelControllerByKey(string key)
	{
		SectionModelController controller;
		allLevelModelControllers.TryGetValue(key, out controller);
		return controller;
	}

	public bool isUnlocked(string sectionKey)
	{
		SectionModelController controller = getLevelControllerByKey(sectionKey);
		return controller != null && controller.getIfUnlocked();
	}

	public bool isWon(string sectionKey)
	{
		SectionModelController controller = getLevelControllerByKey(sectionKey);
		return controller != null && controller.isSectionWon();
	}

	/// <summary>
	/// The section's ArtThumbName; null for a section that isn't there (the one after the last).
	/// </summary>
	public string getBossThumbForSection(string sectionKey)
	{
		return getLevelControllerByKey(sectionKey)?.getArtThumbName();
	}
}
