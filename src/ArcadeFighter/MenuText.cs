/*
 * Loads localized text in Awake. It picks a language index from the system language and splits
 * that language's text assets into lines. It turns literal \n sequences into line breaks, fills
 * the static labels and writes mission descriptions into GameData's campaigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MenuText : MonoBehaviour
{

  public TextAsset[] txtStatic;
  public TextAsset[] txtDynamic;
  public TextAsset[] txtAssTips;
  public TextAsset[] txtModels;
  public TextAsset[] txtMissions;

  public string[] tarrStatic;
  public string[] tarrDynamic;
  public string[] tarrModels;
  public string[] tarrMissions;
  public Text[] menuTexts;

  public string[] tips;

  public int lang_i;
  
  public virtual void Awake ()
  {
  int i;
  
  int j;

    lang_i=0;
	// Index 0 is the default, 1 covers all Chinese variants, 2 is Japanese and 3 is Korean. Every
	// asset array therefore needs an entry at the chosen index.
	if(Application.systemLanguage==SystemLanguage.ChineseTraditional || Application.systemLanguage==SystemLanguage.ChineseSimplified || Application.systemLanguage==SystemLanguage.Chinese) lang_i=1;
	else if( Application.systemLanguage==SystemLanguage.Japanese ) lang_i=2;
	else if( Application.systemLanguage==SystemLanguage.Korean ) lang_i=3;
	
    if ( (txtStatic[lang_i]) ) {
	tarrStatic = txtStatic[lang_i].text.Split("\n"[0]);
	for (i=0; i<menuTexts.Length; i+=1) {
      // Line i goes to menuTexts[i], so the static file needs at least as many lines as there are
      // labels.
      menuTexts[i].text = tarrStatic[i].Replace("\\n", "\n");
    }
	}

    if ( (txtDynamic[lang_i]) ) {
	tarrDynamic = txtDynamic[lang_i].text.Split("\n"[0]);
	for (i=0; i<tarrDynamic.Length; i+=1) {
      tarrDynamic[i] = tarrDynamic[i].Replace("\\n", "\n");
    }
	}
	
	if ( (txtAssTips[lang_i]) ) {
	tips = txtAssTips[lang_i].text.Split("\n"[0]);
	for (i=0; i<tips.Length; i+=1) {
      tips[i] = tips[i].Replace("\\n", "\n");
    }
	}	
	
	if ( (txtModels[lang_i]) ) {
	// Model lines are split but keep any literal \n.
	tarrModels = txtModels[lang_i].text.Split("\n"[0]);
	}
	
    if ( (txtMissions[lang_i]) ) {
	tarrMissions = txtMissions[lang_i].text.Split("\n"[0]);
	for (i=0; i<tarrMissions.Length; i+=1) {
      tarrMissions[i] = tarrMissions[i].Replace("\\n", "\n");
    }
	
	int m=0;
	for (j=0; j<GameData.campaignData[0].missionData.Length; j+=1) {
      GameData.campaignData[0].missionData[j].descript = tarrMissions[m];
	  m++;
    }
	for (j=0; j<GameData.campaignData[1].missionData.Length; j+=1) {
      GameData.campaignData[1].missionData[j].descript = tarrMissions[m];
	  m++;
    }
	for (j=0; j<GameData.campaignData[2].missionData.Length; j+=1) {
      GameData.campaignData[2].missionData[j].descript = tarrMissions[m];
	  m++;
    }	
	}
	
  }
  
	public virtual void Main ()
	{

	}
}


[Serializable]
public class MissionLangugage
{
	public TextAsset[] missionTexts;
}
