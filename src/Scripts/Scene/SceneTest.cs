/*
 * On Awake, caps the frame rate at 60 and sets a fullscreen 960 by 540 resolution. It then copies
 * fog, ambient light and shader globals from the scene's Sky object into render settings, the game
 * camera background and global shader properties.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;


[Serializable]
public class SceneTest : MonoBehaviour
{
	public Sky sky;
	public Camera GameCam;
	public Transform rotateCam;
	public SceneTest()
	{
	}
	public virtual void Awake()
	{
		Application.targetFrameRate = 60;
		Screen.SetResolution(960, 540, true, 60);
		sky = (Sky)UnityEngine.Object.FindObjectOfType(typeof(Sky));
		RenderSettings.fogMode = sky.fogMode;
		RenderSettings.fog = true;
		RenderSettings.fogColor = sky.fogColor;
		RenderSettings.fogDensity = sky.fogDensity;
		RenderSettings.ambientLight = sky.ambientLight;
		GameCam.backgroundColor = sky.fogColor;
		UnityEngine.Shader.SetGlobalColor("GlobalColor", sky.globalColor);
		UnityEngine.Shader.SetGlobalTexture("CubeMap", sky.cubeMap);
		UnityEngine.Shader.SetGlobalTexture("FogMap", sky.fogMap);
	}


	public virtual void Update()
	{
	}
}
