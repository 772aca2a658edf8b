/*
 * At Start, finds the scene's Mission and, depending on writeText, either dumps or reloads its
 * objective text through fileName: one line for each objective's texts, then one line per entry in
 * its msgs.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class MissionToText : MonoBehaviour {

	public Mission mission;
	public bool writeText = true;
	public int i;
	public int j;
	public string fileName = "D:/test.txt";

	public virtual void Start () {
		mission = (Mission)FindObjectOfType(typeof(Mission));
		if (mission == null) {
			return;
		}
		if (writeText) {
			WriteText();
		}
		else {
			ReadText();
		}
	}

	public virtual void WriteText () {
		StreamWriter fileWriter = File.CreateText(fileName);
		i = 0;
		while (i < mission.objectives.Length) {
			fileWriter.WriteLine(mission.objectives[i].texts);
			j = 0;
			while (j < mission.objectives[i].msgs.Length) {
				fileWriter.WriteLine(mission.objectives[i].msgs[j]);
				j++;
			}
			i++;
		}
		fileWriter.Close();
	}

	/// <summary>
	/// The file stores no counts, so it must match the current objectives and msgs lengths line for
	/// line; past its end ReadLine yields null.
	/// </summary>
	public virtual void ReadText () {
		StreamReader fileReader = new StreamReader(fileName);
		i = 0;
		while (i < mission.objectives.Length) {
			mission.objectives[i].texts = fileReader.ReadLine();
			j = 0;
			while (j < mission.objectives[i].msgs.Length) {
				mission.objectives[i].msgs[j] = fileReader.ReadLine();
				j++;
			}
			i++;
		}
		fileReader.Close();
	}

	public virtual void Update () {
	}

	public virtual void Main () {
	}
}
