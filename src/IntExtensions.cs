using System.Collections.Generic;

/// <summary>
/// The decimal text of a number from a lookup, so each value's string is made once and labels
/// rewritten every step make no garbage.
/// </summary>
public static class IntExtensions
{
	static readonly Dictionary<int, string> lookup = new Dictionary<int, string> ();

	public static string ToStringLookup (this int value)
	{
		string text;
		if (!lookup.TryGetValue (value, out text)) {
			text = value.ToString ();
			lookup [value] = text;
		}
		return text;
	}
}
