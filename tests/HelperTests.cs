/*
 * Runs the game headless through Session with scripted commands such as waits and clicks, then
 * checks the helper code's printed GUI draws, its GUI matrix, quality level and tablet test, and
 * the pixels a blit leaves in a render texture. Tests that change Screen's static size or dpi
 * restore 960 by 640 and 0 dpi in a finally block, so a failed assertion does not leave them
 * changed for later tests.
 */
using System.Linq;
using System.Text.RegularExpressions;
using StbImageSharp;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void LoadingScreenDrawsItsFillFromTheProgressThenOpensTheNamedScene ()
	{
		using var session = new Session ();
		session.Run ("wait 1");
		string printed = session.Run ("click SettingsOnClick", "wait 0.2", "show");
		var widths = Regex.Matches (printed, @"\[gui\] loadingColor \(280, 440, (\d+), 100\)").Select (m => m.Groups [1].Value);
		// One draw per frame of the four-frame asynchronous load, with the fill growing by 100
		// pixels each frame.
		Assert.Equal (new[] { "0", "100", "200", "300" }, widths);
		Assert.Contains ("scene Settings", printed);
	}

	[Fact]
	public void SplashSetsTheGuiMatrixThatAutoResizeMakesForAnyScreen ()
	{
		using var session = new Session ();
		session.Run ("wait 0.02");
		Assert.Equal (Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1f, 1f, 1f)), GUI.matrix);
		try {
			Screen.width = 1920;
			Screen.height = 1080;
			// The scale is the screen size over 960 by 640: 1920 / 960 = 2 and 1080 / 640 =
			// 1.6875.
			Assert.Equal (Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (2f, 1.6875f, 1f)), GameManager.AutoResize ());
		} finally {
			Screen.width = 960;
			Screen.height = 640;
		}
	}

	[Theory]
	[InlineData (Enums.GraphicsQuality.Low, 0)]
	[InlineData (Enums.GraphicsQuality.Medium, 1)]
	[InlineData (Enums.GraphicsQuality.High, 1)]
	public void GraphicsQualitySetsItsLevel (Enums.GraphicsQuality quality, int level)
	{
		using var session = new Session ();
		int from = session.Printed.Length;
		GameManager.graphicsQuality = quality;
		GameManager.AdjustGraphicsQuality ();
		GameManager.graphicsQuality = Enums.GraphicsQuality.Low;
		// Only text printed after the call counts; Medium and High both give level 1.
		Assert.Equal ("[quality] level " + level, session.Printed.Substring (from).Trim ());
	}

	[Theory]
	[InlineData (RuntimePlatform.Android, 1536, 2048, 264f, true)]
	[InlineData (RuntimePlatform.IPhonePlayer, 640, 1136, 326f, false)]
	[InlineData (RuntimePlatform.LinuxPlayer, 1536, 2048, 264f, false)]
	public void TabletsAreMobileScreensOfSixInchesOrMore (RuntimePlatform platform, int width, int height, float dpi, bool tablet)
	{
		using var session = new Session (platform);
		try {
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
			// Android is a 2560 pixel diagonal at 264 dpi, about 9.7 inches, and iPhone about 1304
			// pixels at 326 dpi, about 4 inches; Linux has the tablet's size but is not a mobile
			// platform.
			Assert.Equal (tablet, GameManager.IsTablet ());
		} finally {
			Screen.width = 960;
			Screen.height = 640;
			Screen.dpi = 0f;
		}
	}

	/// <summary>The 4 x 4 target read back and decoded from PNG, top row first.</summary>
	static byte[] Pixels (RenderTexture target)
	{
		RenderTexture.active = target;
		var copy = new Texture2D (4, 4);
		copy.ReadPixels (new Rect (0, 0, 4, 4), 0, 0);
		return ImageResult.FromMemory (copy.EncodeToPNG (), ColorComponents.RedGreenBlueAlpha).Data;
	}

	[Fact]
	public void BlitRendersTheSourceThroughTheMaterialIntoTheTargetAndDropsItsCamera ()
	{
		using var session = new Session ();
		var source = new Texture2D (2, 2);
		source.SetPixel (0, 0, Color.red);
		source.SetPixel (1, 1, Color.gray);
		source.Apply ();
		var target = new RenderTexture (4, 4, 0);
		GraphicsX.Blit (source, target, new Material ("blit"));
		Assert.NotNull (GameObject.Find ("Proxy Camera"));
		session.Run ("wait 0.02");
		Assert.Null (GameObject.Find ("Proxy Camera"));
		byte[] png = Pixels (target);
		// PNG rows run from the top: the bottom left quarter is red, the top right gray.
		Assert.Equal (new byte[] { 255, 0, 0, 255 }, png.Skip ((3 * 4 + 1) * 4).Take (4));
		// Offset 2 * 4 is row 0, column 2; gray's 0.5 * 255 = 127.5 rounds to the even 128.
		Assert.Equal (new byte[] { 128, 128, 128, 255 }, png.Skip (2 * 4).Take (4));
		// Row 3, column 3 comes from source pixel (1, 0), which was never set and so stays the
		// all-zero Color.
		Assert.Equal (new byte[] { 0, 0, 0, 0 }, png.Skip (3 * 4 * 4 + 3 * 4).Take (4));

		var camera = new GameObject ("Plain Camera");
		camera.AddComponent<Camera> ().targetTexture = target;
		camera.AddComponent<BlitTextureOffsetTexCoords> ();
		camera.camera.Render ();
		// The camera hands its blank image and the target to OnRenderImage, and afterwards every
		// byte of the target reads zero.
		Assert.All (Pixels (target), b => Assert.Equal (0, b));
	}
}
