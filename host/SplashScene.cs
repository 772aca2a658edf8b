// Scene 0, the splash: the objects Splash uses, a camera, and the JSInterface object the other scenes keep.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class SplashScene
{
	public static void Build()
	{
		Go<Camera>("Main Camera");
		Services.Create();

		// Splash.Modifier hides the Canvas subtree's [3], the notice.
		RectTransform canvas = Canvas("Canvas");
		RawImage splash = RawImage("Splash", canvas);
		Text("Loading", canvas, "Loading...");
		Image("Notice", canvas);
		Image fade = Image("Fade", canvas);
		fade.color = new Color(0, 0, 0, 1);

		Splash s = Go<Splash>("Splash");
		s.splash = splash;
		s.splashPics = Textures(3);
		s.fadeImage = fade;
	}
}
