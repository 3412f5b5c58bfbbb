/*
 * Static helpers that open external pages through the system. One opens the game's Google Play
 * listing, built from the bundle identifier; the others open its Facebook and Twitter pages.
 */
using UnityEngine;

public class GlobalUtils : MonoBehaviour
{
	#region VARIABLES

	#endregion
	#region CONSTRUCTORS

	#endregion
    #region OVERRIDES

	#endregion
	#region METHODS
	public static void OpenApplicationPage ()
	{
		// Because the store link is built from GameManager.bundleIdentifier, it stays in step with
		// that value.
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + GameManager.bundleIdentifier);
	}
	public static void OpenFacebookPage ()
	{
		Application.OpenURL ("https://www.facebook.com/RalmeVia-Mobile-GamesApplications-680466725426771");
	}
	public static void OpenTwitterPage ()
	{
		Application.OpenURL ("https://twitter.com/RalmeViaMobile");
	}
	#endregion
}
