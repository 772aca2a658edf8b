/*
 * Checks that menu, game and mission texts load from the Resources/Texts files, and that the text
 * tools write, read, split and edit mission objectives. Some tests run the whole game through the
 * host. Others register a scene 9 whose build action wires up only the components under test, then
 * run it for a given number of frames. Lines and Nl let expected values come from the same files
 * the game reads.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Build;

// Menu and game texts from the text files, mission texts over the objectives, and the text tools.
public class TextTests : GameTest
{
	/// <summary>
	/// Reads from the build output folder, so expectations follow the text files that ship with the
	/// tests.
	/// </summary>
	static string[] Lines(string file) => File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources/Texts/" + file + ".txt"));

	/// <summary>
	/// Turns each literal backslash-n pair into a newline before comparing with loaded texts.
	/// </summary>
	static string Nl(string s) => s.Replace("\\n", "\n");

	// Every label holds its line of the file, but those the scene's Modifier rewrites (in Chinese or with ￥).
	static void Labels(Text[] labels, string file)
	{
		string[] lines = Lines(file);
		Assert.True(labels.Length > 10 && labels.Length <= lines.Length);
		// Each label is paired with the file line at its index. Only labels whose characters are
		// all below U+3000 are compared, so a label containing ￥ (U+FFE5) is skipped.
		Assert.All(labels.Select((t, i) => (t.text, Nl(lines[i]))).Where(p => p.text.All(c => c < 0x3000)), p => Assert.Equal(p.Item2, p.text));
	}

	static void Scene(Action build, int frames = 0)
	{
		// Loading the scene runs the build action; the following frames let the new components act
		// before the asserts.
		Engine.RegisterScene(9, build);
		Engine.LoadScene(9);
		Engine.Frames(frames);
	}

	static Objective Obj(int type, string text, int countdown, int msgs = 0) =>
		new Objective { type = type, texts = text, countdown = countdown, msgs = Many(msgs, i => "") };

	static Mission NewMission(string name, params Objective[] objectives)
	{
		// textarr is emptied so that only the given objectives carry text.
		Mission m = Go<Mission>(name);
		m.textarr = new string[0];
		m.objectives = objectives;
		return m;
	}

	[Fact]
	public void MenuGameAndMissionTextsComeFromTheFiles()
	{
		NoErrors(Host("frames 320", "click ButtonCampaigns"));
		MenuText menu = Find<MenuText>();
		Labels(menu.menuTexts, "menu_static");
		Assert.Equal(Lines("menu_dynamic").Select(Nl), menu.tarrDynamic);
		Assert.Equal(Lines("menu_tips").Select(Nl), menu.tips);
		Assert.Equal(Lines("menu_models")[3], menu.tarrModels[3]);
		Assert.Equal(Nl(Lines("menu_missions")[12]), GameData.campaignData[1].missionData[2].descript);

		Host("click ButtonCampaign 0", "click ButtonMission", "click ButtonStart");
		// Frames are stepped one at a time, up to 600, until the game scene is active.
		for (int i = 0; i < 600 && Engine.SceneIndex != 2; i++) Engine.Frame();
		string output = Host("frames 30", "state");
		NoErrors(output);
		Assert.Contains("scene 2", output);
		GameText game = Find<GameText>();
		Labels(game.uiTexts, "game_static");
		Assert.Equal(Lines("game_dynamic")[1], game.tarrDynamic[1]);
		string[] m = Lines("Missions/Campaign");
		Objective[] o = Find<Mission>().objectives;
		Assert.Equal(new[] { m[0], m[1], m[4], m[6], m[8] }, o.Select(x => x.texts).Take(5));
		Assert.Equal(new[] { m[2], m[3], m[5], m[7] }, o.SelectMany(x => x.msgs));
		Assert.Equal(m[9], Find<Mission>().failText);
		Assert.Contains("MsgBox/Msg: " + m[0], output);
	}

	[Fact]
	public void TextTestPreviewsAMissionsTextsInTheChosenLanguage()
	{
		// The objectives have 0, 2, 1 and 0 messages, so each file reads: objective 0, objective
		// 1, its two messages, objective 2 (empty), its message, objective 3, then the fail text.
		TextAsset english = new TextAsset("Go\nRadio\nM1\nM2\n\nN1\nEnd\nLost"), french = new TextAsset("Allez\nRadio FR\nM1 FR\nM2 FR\n\nN1 FR\nFin\nPerdu");
		TextTest tt = null;
		Scene(() =>
		{
			Mission m = NewMission("Map", Obj(100, "", 0), Obj(4, "", 3, 2), Obj(4, "", 3, 1), Obj(101, "", 0));
			m.texts = english;
			Engine.MakePrefab(m.gameObject);
			Sky sky = Go<Sky>("Sky");
			Engine.MakePrefab(sky.gameObject);
			tt = Go<TextTest>("TextTest");
			tt.gameMode = 0;
			tt.missionID = new int[3];
			tt.campaignMaps = new[] { new CAMPAIGNMAPS { maps = new[] { m.transform } } };
			tt.skies = new[] { sky };
			// lang_i 1 selects the French file from missionLangs, which is why the fail text and
			// every shown line are the FR ones.
			tt.lang_i = 1;
			tt.gameText = tt.gameObject.AddComponent<GameText>();
			tt.gameText.missionLangs = new[] { new MissionLangugage { missionTexts = new[] { english } }, new MissionLangugage { missionTexts = new[] { french } } };
			tt.GameCam = Go<Camera>("Cam").gameObject.AddComponent<CameraControl>();
			tt.GameCam.enabled = false;
			tt.ui_msgbox = Ui("MsgBox");
			tt.ui_msg = Text("Msg", tt.ui_msgbox);
			tt.ui_msgCine = Text("Cine", null);
			tt.ui_letterH = Ui("LetterH");
			tt.ui_letterL = Ui("LetterL");
			tt.sndDialog = tt.gameObject.AddComponent<AudioSource>();
		});
		Assert.Equal("Perdu", tt.mission.failText);
		// Only changes of the message text are recorded, so the expected list is the order of
		// distinct texts; the run ends on objective index 3.
		var shown = new System.Collections.Generic.List<string> { tt.ui_msg.text };
		for (int i = 0; i < 60; i++)
		{
			Engine.Frame();
			if (shown.LastOrDefault() != tt.ui_msg.text) shown.Add(tt.ui_msg.text);
		}
		Assert.Equal(new[] { "", "Radio FR", "M1 FR", "M2 FR", "N1 FR", "Fin" }, shown);
		Assert.Equal(3, tt.obj_index);
		Assert.True(tt.sndDialog.isPlaying);
	}

	[Fact]
	public void MissionToTextWritesAndReadsTheObjectivesTexts()
	{
		string file = Path.Combine(Application.persistentDataPath, "mission.txt");
		Mission m = null;
		Scene(() =>
		{
			m = NewMission("Mission", Obj(100, "Start", 0, 1), Obj(1, "Fight", 0, 2));
			m.objectives[0].msgs[0] = "Hello";
			Go<MissionToText>("Writer").fileName = file;
		}, 1);
		// In write mode, each objective text is followed by its messages, and empty messages
		// become empty lines.
		Assert.Equal(new[] { "Start", "Hello", "Fight", "", "" }, File.ReadAllLines(file));

		// With writeText false the file is read back in the same layout: Go, then Hi as its one
		// message, Shoot, then a and b.
		File.WriteAllLines(file, new[] { "Go", "Hi", "Shoot", "a", "b" });
		Scene(() =>
		{
			m = NewMission("Mission", Obj(100, "", 0, 1), Obj(1, "", 0, 2));
			MissionToText reader = Go<MissionToText>("Reader");
			reader.fileName = file;
			reader.writeText = false;
		}, 1);
		Assert.Equal(new[] { "Go", "Shoot" }, m.objectives.Select(o => o.texts));
		Assert.Equal(new[] { "Hi", "a", "b" }, m.objectives.SelectMany(o => o.msgs));
	}

	// Its file names are fixed ("D:/temp/Mission0.txt", "D:/MenuStatic.txt"...): run where the data folder is the current one.
	[Fact]
	public void TranslateToMenuSplitsTranslatedTextIntoFiles()
	{
		string before = Directory.GetCurrentDirectory();
		// The current directory is process-wide and tests share one process, so it is restored in
		// finally.
		Directory.SetCurrentDirectory(Application.persistentDataPath);
		try
		{
			Directory.CreateDirectory("D:/temp");
			TranslateToMenu tr = null;
			Scene(() =>
			{
				tr = Go<TranslateToMenu>("Translate");
				tr.gameText = tr.gameObject.AddComponent<GameText>();
				// Language 1 holds two mission files. The translated lines A, B, C are split
				// across them, and an empty source line stays empty without using up a translated
				// line: Mission0 gets A, empty, B and Mission1 gets C.
				tr.gameText.missionLangs = new[] { null, new MissionLangugage { missionTexts = new[] { new TextAsset("a\n\nb"), new TextAsset("c") } } };
				tr.txtMission = new TextAsset("A\nB\nC");
			}, 1);
			Assert.Equal("A\n\nB", File.ReadAllText("D:/temp/Mission0.txt"));
			Assert.Equal("C", File.ReadAllText("D:/temp/Mission1.txt"));

			tr.txtMenu = new TextAsset(string.Join("\n", Enumerable.Range(0, 151).Select(i => "L" + i)));
			tr.TextMenu();
			string[] menuStatic = File.ReadAllLines("D:/MenuStatic.txt");
			Assert.Equal(84, menuStatic.Length);
			Assert.Equal(string.Join("\\n", Enumerable.Range(6, 19).Select(i => "L" + i)), menuStatic[6]);
			Assert.Equal("L66  5", menuStatic[65]);
			Assert.Equal(56, File.ReadAllLines("D:/MenuDynamic.txt").Length);
			Assert.Equal("L74", File.ReadAllLines("D:/GameStatic.txt")[28]);
			Assert.Equal("L150", File.ReadAllLines("D:/GameDynamic.txt")[35]);
		}
		finally
		{
			Directory.SetCurrentDirectory(before);
		}
	}

	[Fact]
	public void DeleteMissionAndInsertMissionEditTheObjectives()
	{
		// DeleteMission at position 1 removes b. InsertMission takes From's objective 1 (x) and
		// puts it at index 2 of Grown, before c; both asserts compare the same Objective
		// instances.
		Objective a = Obj(100, "a", 0), b = Obj(1, "b", 0), c = Obj(101, "c", 0), x = Obj(4, "x", 0);
		Mission cut = null, grown = null;
		Scene(() =>
		{
			cut = NewMission("Cut", a, b, c);
			DeleteMission d = cut.gameObject.AddComponent<DeleteMission>();
			d.mission = cut;
			d.position = 1;
			grown = NewMission("Grown", a, b, c);
			InsertMission ins = grown.gameObject.AddComponent<InsertMission>();
			ins.mission = grown;
			ins.missionFrom = NewMission("From", b, x);
			ins.indexFrom = 1;
			ins.insert = 2;
		}, 1);
		Assert.Equal(new[] { a, c }, cut.objectives);
		Assert.Equal(new[] { a, b, x, c }, grown.objectives);
	}
}
