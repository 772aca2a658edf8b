// Helpers the host's scene builders use to make objects: plain objects, UI with a RectTransform, blank art.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
	// The scene's static labels (MenuText.menuTexts, GameText.uiTexts), in the order of the lines of its static text file.
	public static List<Text> labels;

	public static Text Label(string name, Transform parent)
	{
		Text t = Text(name, parent);
		labels.Add(t);
		return t;
	}

	// A button whose label is a static label.
	public static Button Btn(string name, Transform parent, UnityAction click)
	{
		Button b = Button(name, parent, null, click);
		Label("Text", b.transform);
		return b;
	}

	// A GameObject with a plain Transform, under parent (none: a root).
	public static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	// A plain child at a local position (a plane's part, a mission's point).
	public static Transform Part(string name, Transform parent, Vector3 at)
	{
		Transform t = Go(name, parent).transform;
		t.localPosition = at;
		return t;
	}

	// A GameObject with component T, under parent.
	public static T Go<T>(string name, Transform parent = null) where T : Component
	{
		return Go(name, parent).AddComponent<T>();
	}

	// A UI object: a GameObject with a RectTransform, under parent.
	public static RectTransform Ui(string name, Transform parent = null)
	{
		return Go(name, parent).AddComponent<RectTransform>();
	}

	// A UI object with component T.
	public static T Ui<T>(string name, Transform parent = null) where T : Component
	{
		return Ui(name, parent).gameObject.AddComponent<T>();
	}

	// A root UI object holding a Canvas.
	public static RectTransform Canvas(string name)
	{
		RectTransform rt = Ui(name);
		rt.gameObject.AddComponent<Canvas>();
		return rt;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Ui<Text>(name, parent);
		t.text = text;
		return t;
	}

	public static Image Image(string name, Transform parent, Sprite sprite = null)
	{
		Image i = Ui<Image>(name, parent);
		i.sprite = sprite;
		return i;
	}

	public static RawImage RawImage(string name, Transform parent, Texture texture = null)
	{
		RawImage i = Ui<RawImage>(name, parent);
		i.texture = texture;
		return i;
	}

	// A button (with an Image), a child Text "Text" when label is given, and onClick calling click when given.
	public static Button Button(string name, Transform parent, string label = null, UnityAction click = null)
	{
		Button b = Ui<Button>(name, parent);
		b.gameObject.AddComponent<Image>();
		if (label != null) Text("Text", b.transform, label);
		if (click != null) b.onClick.AddListener(click);
		return b;
	}

	// A toggle with a child Text "Label" when label is given.
	public static Toggle Toggle(string name, Transform parent, string label = null, bool isOn = false)
	{
		Toggle t = Ui<Toggle>(name, parent);
		t.isOn = isOn;
		if (label != null) Text("Label", t.transform, label);
		return t;
	}

	public static Slider Slider(string name, Transform parent, float value = 0)
	{
		Slider s = Ui<Slider>(name, parent);
		s.value = value;
		return s;
	}

	public static Scrollbar Scrollbar(string name, Transform parent, float value = 0)
	{
		Scrollbar s = Ui<Scrollbar>(name, parent);
		s.value = value;
		return s;
	}

	public static ScrollRect ScrollRect(string name, Transform parent)
	{
		return Ui<ScrollRect>(name, parent);
	}

	// An array of n made by make(i).
	public static T[] Many<T>(int n, Func<int, T> make)
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = make(i);
		return a;
	}

	// Blank placeholders for art and sound.
	public static Sprite[] Sprites(int n) => Many(n, i => new Sprite());
	public static Texture[] Textures(int n) => Many(n, i => new Texture());
	public static AudioClip[] Clips(int n) => Many(n, i => new AudioClip());

	// The object made inactive, returned for chaining.
	public static T Off<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}
}
