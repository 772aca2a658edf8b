/*
 * Chooses a language index from the system language and loads that language's line-split text
 * assets. Static lines fill uiTexts by position, dynamic lines stay in tarrDynamic, and FindText
 * maps a mission text to its translation.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameText : MonoBehaviour {
	
	public MissionLangugage[] missionLangs;
	public TextAsset[] txtStatic;		// UI position
	public TextAsset[] txtDynamic;
	public string[] tarrStatic;
	public string[] tarrDynamic;
	public Text[] uiTexts;
	
	public int lang_i;
	
	public virtual void Init () {
		
		lang_i = 0;
		
		// Index 0 is the fallback for any other language; the Chinese variants share 1, Japanese
		// uses 2 and Korean uses 3.
		if (Application.systemLanguage == SystemLanguage.ChineseTraditional || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese) {
				lang_i = 1;
		} else if (Application.systemLanguage == SystemLanguage.Japanese) {
				lang_i = 2;
		} else if (Application.systemLanguage == SystemLanguage.Korean) {
				lang_i = 3;
		}
		
		if (txtStatic[lang_i]) {
			tarrStatic = txtStatic[lang_i].text.Split("\n"[0]);
			for (int i=0; i<uiTexts.Length; i++) {
				// Line i feeds uiTexts[i], so the file order must match the array; literal
				// backslash-n sequences become real line breaks.
				uiTexts[i].text = tarrStatic[i].Replace("\\n", "\n");
			}
		}
		
		if (txtDynamic[lang_i]) {
			tarrDynamic = txtDynamic[lang_i].text.Split("\n"[0]);
			for (int i=0; i<tarrDynamic.Length; i++) {
				tarrDynamic[i] = tarrDynamic[i].Replace("\\n", "\n");
			}
		}
		
	}
	
	public virtual TextAsset FindText(TextAsset textA) {
		
		int i;
		// Finds the asset's position in language 0's list and returns the asset at that position
		// for lang_i; returns null if it is absent.
		for (i=0; i<missionLangs[0].missionTexts.Length; i++) {
			if (textA == missionLangs[0].missionTexts[i]) {
				return missionLangs[lang_i].missionTexts[i];	
			}
		}
		return null;
	}
}
