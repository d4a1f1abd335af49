using System.Collections.Generic;

/// <summary>
/// An event's kind: its name and the number that listeners match it by. The same name always
/// gets the same Ident.
/// </summary>
public class EventType
{
	private static Dictionary<string, int> mIdents = new Dictionary<string, int>();

	private string mName;
	private int mIdent;

	public EventType(string name)
	{
		mName = name;
		if (!mIdents.TryGetValue(name, out mIdent))
		{
			mIdent = mIdents.Count + 1;
			mIdents[name] = mIdent;
		}
	}

	public string Name
	{
		get { return mName; }
	}

	public int Ident
	{
		get { return mIdent; }
	}
}
