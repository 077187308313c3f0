using System.Collections;

/// <summary>
/// One section's bundled data under its key in "Sections".
/// </summary>
public class SectionModel
{
	public string sectionKey;

	public Hashtable hashtable;

	public void initWithDic(Hashtable dic, string key)
	{
		hashtable = dic;
		sectionKey = key;
	}
}
