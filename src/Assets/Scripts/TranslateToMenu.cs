/*
 * Rebuilds translated text into fixed line layouts. Start runs TextMission, which spreads
 * txtMission's lines over per-mission files shaped like gameText.missionLangs[1], keeping blank
 * reference lines blank. TextMenu, which nothing here calls, maps txtMenu's lines by fixed index
 * into four files, repeating or joining some. Both reuse the i, j, tarrWrite and writer fields,
 * and File.CreateText overwrites any existing output.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class TranslateToMenu : MonoBehaviour {

	public GameText gameText;
	public TextAsset txtMenu;
	public TextAsset txtMission;
	public string[] tarrMenu;
	public string[] tarrMission;
	public string[] tarrWrite;
	public string[] tarrRef;
	public string fileName;
	public StreamWriter writer;
	public int i;
	public int j;
	public int line_i;

	public virtual void Start () {
		TextMission();
	}

	public virtual void TextMission () {
		// A missing TextAsset converts to false, so nothing is written.
		if (!txtMission) {
			return;
		}
		// Indexing the string gives the newline character, so a carriage return from CRLF text
		// stays at the end of each line.
		tarrMission = txtMission.text.Split("\n"[0]);
		line_i = 0;
		j = 0;
		// line_i runs across all missions, so txtMission must hold at least as many lines as there
		// are nonblank reference lines in total.
		while (j < gameText.missionLangs[1].missionTexts.Length) {
			tarrRef = gameText.missionLangs[1].missionTexts[j].text.Split("\n"[0]);
			tarrWrite = new string[tarrRef.Length];
			i = 0;
			while (i < tarrRef.Length) {
				// Example: reference lines A, blank, B with translated lines x, y gives x, blank,
				// y and moves line_i by two.
				if (tarrRef[i] == string.Empty) {
					tarrWrite[i] = string.Empty;
				}
				else {
					tarrWrite[i] = tarrMission[line_i];
					line_i++;
				}
				i++;
			}
			// One file per reference text, named by its index j, such as Mission0.txt.
			fileName = ((("D:/temp/Mission" + j.ToString()) + ".txt"));
			writer = File.CreateText(fileName);
			i = 0;
			while (i < tarrWrite.Length) {
				// No newline follows the last entry, so splitting the file again gives the same
				// count as tarrRef.
				if (i == tarrWrite.Length - 1) {
					writer.Write(tarrWrite[i]);
				}
				else {
					writer.Write((tarrWrite[i] + "\n"));
				}
				i++;
			}
			// Each writer is closed before j advances, so only one output file is open at a time.
			writer.Close();
			j++;
		}
	}

	/// <summary>
	/// Indices reach 150, so txtMenu needs at least 151 lines.
	/// </summary>
	public virtual void TextMenu () {
		if (!txtMenu) {
			return;
		}
		tarrMenu = txtMenu.text.Split("\n"[0]);
		// Slot order defines each file's layout; the right-hand indices decide which source line
		// fills each slot.
		tarrWrite = new string[84];
		tarrWrite[0] = tarrMenu[0];
		tarrWrite[1] = tarrMenu[1];
		tarrWrite[2] = tarrMenu[2];
		tarrWrite[3] = tarrMenu[3];
		tarrWrite[4] = tarrMenu[4];
		tarrWrite[5] = tarrMenu[5];
		tarrWrite[6] = tarrMenu[6] + "\\n" + tarrMenu[7] + "\\n" + tarrMenu[8] + "\\n" + tarrMenu[9] + "\\n"
			+ tarrMenu[10] + "\\n" + tarrMenu[11] + "\\n" + tarrMenu[12] + "\\n" + tarrMenu[13] + "\\n"
			+ tarrMenu[14] + "\\n" + tarrMenu[15] + "\\n" + tarrMenu[16] + "\\n" + tarrMenu[17] + "\\n"
			+ tarrMenu[18] + "\\n" + tarrMenu[19] + "\\n" + tarrMenu[20] + "\\n" + tarrMenu[21] + "\\n"
			+ tarrMenu[22] + "\\n" + tarrMenu[23] + "\\n" + tarrMenu[24];
		tarrWrite[7] = tarrMenu[25];
		tarrWrite[8] = tarrMenu[26];
		tarrWrite[9] = tarrMenu[27];
		tarrWrite[10] = tarrMenu[28];
		// Source lines may feed several slots, as 28 does here and 40 and 41 do four times each
		// below.
		tarrWrite[11] = tarrMenu[28];
		tarrWrite[12] = tarrMenu[3];
		tarrWrite[13] = tarrMenu[29];
		tarrWrite[14] = tarrMenu[30];
		tarrWrite[15] = tarrMenu[31];
		tarrWrite[16] = tarrMenu[32];
		tarrWrite[17] = tarrMenu[33];
		tarrWrite[18] = tarrMenu[34];
		tarrWrite[19] = tarrMenu[35];
		tarrWrite[20] = tarrMenu[36];
		tarrWrite[21] = tarrMenu[37];
		tarrWrite[22] = tarrMenu[38];
		tarrWrite[23] = tarrMenu[39];
		tarrWrite[24] = tarrMenu[34];
		tarrWrite[25] = tarrMenu[36];
		tarrWrite[26] = tarrMenu[37];
		tarrWrite[27] = tarrMenu[35];
		tarrWrite[28] = tarrMenu[30];
		tarrWrite[29] = tarrMenu[31];
		tarrWrite[30] = tarrMenu[32];
		tarrWrite[31] = tarrMenu[33];
		tarrWrite[32] = tarrMenu[40];
		tarrWrite[33] = tarrMenu[40];
		tarrWrite[34] = tarrMenu[40];
		tarrWrite[35] = tarrMenu[40];
		tarrWrite[36] = tarrMenu[41];
		tarrWrite[37] = tarrMenu[41];
		tarrWrite[38] = tarrMenu[41];
		tarrWrite[39] = tarrMenu[41];
		tarrWrite[40] = tarrMenu[42];
		tarrWrite[41] = tarrMenu[43];
		tarrWrite[42] = tarrMenu[44];
		tarrWrite[43] = tarrMenu[45];
		tarrWrite[44] = tarrMenu[46];
		tarrWrite[45] = tarrMenu[47];
		tarrWrite[46] = tarrMenu[48];
		tarrWrite[47] = tarrMenu[49];
		tarrWrite[48] = tarrMenu[50];
		tarrWrite[49] = tarrMenu[51];
		tarrWrite[50] = tarrMenu[52];
		tarrWrite[51] = tarrMenu[3];
		tarrWrite[52] = tarrMenu[53];
		tarrWrite[53] = tarrMenu[54];
		tarrWrite[54] = tarrMenu[55];
		tarrWrite[55] = tarrMenu[56];
		tarrWrite[56] = tarrMenu[57];
		tarrWrite[57] = tarrMenu[58];
		tarrWrite[58] = tarrMenu[59];
		tarrWrite[59] = tarrMenu[60];
		tarrWrite[60] = tarrMenu[61];
		tarrWrite[61] = tarrMenu[62];
		tarrWrite[62] = tarrMenu[63];
		tarrWrite[63] = tarrMenu[64];
		tarrWrite[64] = tarrMenu[65];
		// A fixed "  5" is appended to this line here and again in the GameStatic block.
		tarrWrite[65] = tarrMenu[66] + "  5";
		tarrWrite[66] = tarrMenu[67];
		tarrWrite[67] = tarrMenu[68];
		tarrWrite[68] = tarrMenu[69];
		tarrWrite[69] = tarrMenu[70];
		tarrWrite[70] = tarrMenu[71];
		tarrWrite[71] = tarrMenu[69];
		tarrWrite[72] = tarrMenu[71];
		tarrWrite[73] = tarrMenu[69];
		tarrWrite[74] = tarrMenu[72];
		tarrWrite[75] = tarrMenu[73];
		tarrWrite[76] = tarrMenu[74];
		tarrWrite[77] = tarrMenu[74];
		tarrWrite[78] = tarrMenu[75];
		tarrWrite[79] = tarrMenu[76];
		tarrWrite[80] = tarrMenu[74];
		tarrWrite[81] = tarrMenu[74];
		tarrWrite[82] = tarrMenu[87] + " :";
		tarrWrite[83] = tarrMenu[88];
		fileName = "D:/MenuStatic.txt";
		writer = File.CreateText(fileName);
		i = 0;
		// WriteLine ends every slot with a newline, unlike the TextMission output.
		while (i < tarrWrite.Length) {
			writer.WriteLine(tarrWrite[i]);
			i++;
		}
		writer.Close();
		tarrWrite = new string[56];
		tarrWrite[0] = tarrMenu[0];
		tarrWrite[1] = tarrMenu[1];
		tarrWrite[2] = tarrMenu[2];
		tarrWrite[3] = tarrMenu[3];
		tarrWrite[4] = tarrMenu[4];
		tarrWrite[5] = tarrMenu[5];
		tarrWrite[6] = tarrMenu[61];
		tarrWrite[7] = tarrMenu[25];
		tarrWrite[8] = tarrMenu[26];
		tarrWrite[9] = tarrMenu[27];
		tarrWrite[10] = tarrMenu[36];
		tarrWrite[11] = tarrMenu[71];
		tarrWrite[12] = tarrMenu[77];
		tarrWrite[13] = tarrMenu[78];
		tarrWrite[14] = tarrMenu[79];
		tarrWrite[15] = tarrMenu[80];
		tarrWrite[16] = tarrMenu[81];
		tarrWrite[17] = tarrMenu[82];
		tarrWrite[18] = tarrMenu[83];
		tarrWrite[19] = tarrMenu[84];
		tarrWrite[20] = tarrMenu[85] + " " + tarrMenu[84];
		tarrWrite[21] = tarrMenu[85];
		tarrWrite[22] = tarrMenu[86];
		tarrWrite[23] = tarrMenu[87];
		tarrWrite[24] = tarrMenu[77];
		tarrWrite[25] = tarrMenu[88];
		tarrWrite[26] = tarrMenu[89];
		tarrWrite[27] = tarrMenu[90];
		tarrWrite[28] = tarrMenu[91];
		tarrWrite[29] = tarrMenu[92];
		tarrWrite[30] = tarrMenu[93];
		tarrWrite[31] = tarrMenu[94];
		tarrWrite[32] = tarrMenu[79];
		tarrWrite[33] = tarrMenu[95];
		tarrWrite[34] = tarrMenu[95];
		tarrWrite[35] = tarrMenu[96];
		tarrWrite[36] = tarrMenu[97];
		tarrWrite[37] = tarrMenu[98];
		tarrWrite[38] = tarrMenu[99];
		tarrWrite[39] = tarrMenu[100];
		tarrWrite[40] = tarrMenu[101];
		tarrWrite[41] = tarrMenu[102];
		tarrWrite[42] = tarrMenu[105];
		tarrWrite[43] = tarrMenu[105];
		tarrWrite[44] = tarrMenu[105];
		tarrWrite[45] = tarrMenu[105];
		tarrWrite[46] = tarrMenu[105];
		tarrWrite[47] = tarrMenu[105];
		tarrWrite[48] = tarrMenu[106];
		tarrWrite[49] = tarrMenu[107];
		tarrWrite[50] = tarrMenu[108];
		tarrWrite[51] = tarrMenu[109];
		tarrWrite[52] = tarrMenu[110];
		tarrWrite[53] = tarrMenu[111];
		tarrWrite[54] = tarrMenu[112];
		tarrWrite[55] = tarrMenu[113];
		fileName = "D:/MenuDynamic.txt";
		writer = File.CreateText(fileName);
		i = 0;
		while (i < tarrWrite.Length) {
			writer.WriteLine(tarrWrite[i]);
			i++;
		}
		writer.Close();
		tarrWrite = new string[29];
		tarrWrite[0] = tarrMenu[114];
		tarrWrite[1] = tarrMenu[115];
		tarrWrite[2] = tarrMenu[116];
		tarrWrite[3] = tarrMenu[117];
		tarrWrite[4] = tarrMenu[114];
		tarrWrite[5] = tarrMenu[116];
		tarrWrite[6] = tarrMenu[118];
		tarrWrite[7] = tarrMenu[119];
		tarrWrite[8] = tarrMenu[120];
		tarrWrite[9] = tarrMenu[121];
		tarrWrite[10] = tarrMenu[122];
		tarrWrite[11] = tarrMenu[123];
		tarrWrite[12] = tarrMenu[119];
		tarrWrite[13] = tarrMenu[124];
		tarrWrite[14] = tarrMenu[125];
		tarrWrite[15] = tarrMenu[121];
		tarrWrite[16] = tarrMenu[114];
		tarrWrite[17] = tarrMenu[116];
		tarrWrite[18] = tarrMenu[115];
		tarrWrite[19] = tarrMenu[126];
		tarrWrite[20] = tarrMenu[127];
		tarrWrite[21] = tarrMenu[128];
		tarrWrite[22] = tarrMenu[129];
		tarrWrite[23] = tarrMenu[65];
		tarrWrite[24] = tarrMenu[66] + "  5";
		tarrWrite[25] = tarrMenu[67];
		tarrWrite[26] = tarrMenu[68];
		tarrWrite[27] = tarrMenu[74];
		tarrWrite[28] = tarrMenu[74];
		fileName = "D:/GameStatic.txt";
		writer = File.CreateText(fileName);
		i = 0;
		while (i < tarrWrite.Length) {
			writer.WriteLine(tarrWrite[i]);
			i++;
		}
		writer.Close();
		tarrWrite = new string[36];
		tarrWrite[0] = tarrMenu[130];
		tarrWrite[1] = tarrMenu[131];
		tarrWrite[2] = tarrMenu[132];
		tarrWrite[3] = tarrMenu[133];
		tarrWrite[4] = tarrMenu[134];
		tarrWrite[5] = tarrMenu[134];
		tarrWrite[6] = tarrMenu[134];
		tarrWrite[7] = tarrMenu[134];
		tarrWrite[8] = tarrMenu[134];
		tarrWrite[9] = tarrMenu[134];
		tarrWrite[10] = tarrMenu[79];
		tarrWrite[11] = tarrMenu[135];
		tarrWrite[12] = tarrMenu[135];
		tarrWrite[13] = tarrMenu[85];
		tarrWrite[14] = tarrMenu[84];
		tarrWrite[15] = tarrMenu[86];
		tarrWrite[16] = tarrMenu[136];
		tarrWrite[17] = tarrMenu[137];
		tarrWrite[18] = tarrMenu[125];
		tarrWrite[19] = tarrMenu[119];
		tarrWrite[20] = tarrMenu[120];
		tarrWrite[21] = tarrMenu[138];
		tarrWrite[22] = tarrMenu[139];
		tarrWrite[23] = tarrMenu[140];
		tarrWrite[24] = tarrMenu[141];
		tarrWrite[25] = tarrMenu[142];
		tarrWrite[26] = tarrMenu[143];
		tarrWrite[27] = tarrMenu[144];
		tarrWrite[28] = tarrMenu[145];
		tarrWrite[29] = tarrMenu[146];
		tarrWrite[30] = tarrMenu[147];
		tarrWrite[31] = tarrMenu[148];
		tarrWrite[32] = tarrMenu[149];
		tarrWrite[33] = tarrMenu[91];
		tarrWrite[34] = tarrMenu[92];
		tarrWrite[35] = tarrMenu[150];
		fileName = "D:/GameDynamic.txt";
		writer = File.CreateText(fileName);
		i = 0;
		while (i < tarrWrite.Length) {
			writer.WriteLine(tarrWrite[i]);
			i++;
		}
		writer.Close();
	}

	public virtual void Main () {
	}
}
