/*
 * Runs the splash scene. Awake sets the frame rate, keeps the screen awake and caps the resolution
 * on Android. Start shows one splash picture and stores the index of the next one in PlayerPrefs.
 * Update counts frames: at 60 it starts fading fadeImage out over 30 frames, and at 300 it stores
 * MenuID 0 and loads scene 1. fadeDir is the step added to fadeCount each frame, and fadeCount
 * from 0 to 60 maps to alpha.
 */
using UnityEngine;


using UnityEngine.UI;

using UnityEngine.SceneManagement;

[System.Serializable]
public class Splash : MonoBehaviour
{
	public RawImage splash;

	public Texture[] splashPics;

	public Image fadeImage;

	public int splash_i;

	private int splash_count;

	private int fadeDir;

	private int fadeCount;

	public Splash()
	{
		fadeCount = 60;
	}

	public virtual void Awake()
	{
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = -1;
		if (Application.platform == RuntimePlatform.Android)
		{
			// Screens narrower than 16:9 are capped at width 1280 and wider ones at height 720,
			// keeping the aspect ratio. For example, 2560x1440 becomes 1280x720, and 2400x1080
			// becomes 1600x720.
			if (1f * (float)Screen.width / (float)Screen.height < 1.7778f && Screen.width > 1280)
			{
				Screen.SetResolution(1280, (int)(1280f * (float)Screen.height / (float)Screen.width), true, 60);
			}
			else if (1f * (float)Screen.width / (float)Screen.height > 1.7778f && Screen.height > 720)
			{
				Screen.SetResolution((int)(720f * (float)Screen.width / (float)Screen.height), 720, true, 60);
			}
			else
			{
				Screen.SetResolution(Screen.width, Screen.height, true, 60);
			}
		}
		else
		{
			Screen.SetResolution(Screen.width, Screen.height, true, 60);
		}
		Modifier();
		EvneTixManager.InitEvneTix();
	}

	public void Modifier()
	{
		RectTransform[] componentsInChildren = FindObjectOfType<Canvas>().gameObject.transform.GetComponentsInChildren<RectTransform>();
		// This hides the fourth RectTransform under the first Canvas found.
		// GetComponentsInChildren lists the canvas's own RectTransform first.
		componentsInChildren[3].gameObject.SetActive(false);
	}

	public virtual void Start()
	{
		if (PlayerPrefs.HasKey("splash_i"))
		{
			splash_i = PlayerPrefs.GetInt("splash_i");
		}
		splash.texture = splashPics[splash_i];
		// The saved index moves on and wraps so the next launch shows the following picture; with
		// three pictures, 2 becomes 0.
		splash_i++;
		if (splash_i > splashPics.Length - 1)
		{
			splash_i = 0;
		}
		PlayerPrefs.SetInt("splash_i", splash_i);
		fadeCount = 60;
		fadeDir = 0;
		EvneTixManager.ShowNativeBannerAds();
	}

	public virtual void Update()
	{
		if (splash_count == 60)
		{
			// Steps of -2 from 60 bring fadeCount to 0 after 30 frames.
			fadeDir = -2;
			fadeCount = 60;
		}
		else if (splash_count == 300)
		{
			PlayerPrefs.SetInt("MenuID", 0);
			SceneManager.LoadScene(1);
		}
		splash_count++;
		UpdateFade();
	}

	public virtual void UpdateFade()
	{
		if (fadeDir != 0)
		{
			fadeCount += fadeDir;
			float alpha = Mathf.Clamp01((float)fadeCount / 60f);
			Color color = fadeImage.color;
			color.a = alpha;
			fadeImage.color = color;
			// The fade stops once fadeCount lands exactly on 0 or 60, and Clamp01 keeps alpha
			// within range.
			if (fadeDir < 0 && fadeCount == 0)
			{
				fadeDir = 0;
			}
			else if (fadeDir > 0 && fadeCount == 60)
			{
				fadeDir = 0;
			}
		}
	}
}
