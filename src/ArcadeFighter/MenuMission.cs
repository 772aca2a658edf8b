/*
 * Animates a menu's mission card. When the selected mission for the current game mode changes,
 * page 1 is filled with that mission and placed at ±1280. Page 0 then eases the same way, takes
 * page 1's content and snaps back to 0. Details come from GameData and captions from MenuText's
 * dynamic strings, and InitMission fills both pages without animating.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MenuMission : MonoBehaviour
{

  public MenuControl menuCtrl;
  public MenuText menuText;
  public Sprite picsLocked;
  public Sprite[] picsTrain;
  public Sprite[] picsCamp01;
  public Sprite[] picsCamp02;
  public Image missionPic;

  public int lastGameMode;
  public int lastMissionID;
  
  /// <summary>
  /// Animation state: 0 is idle, 1 slides toward -1280 after a higher mission is picked, and -1
  /// slides toward 1280 after a lower one.
  /// </summary>
  public int dir;

  public int alphaCount;
  
   public Text[] textMissionTitle;
   public Text[] textMissionDescp;
   public Text[] textMissionReward;
   public Text[] textMissionCost;
   public Text[] textMissionPV;
   public Image[] PicsMission;
   public Transform[] imageCompleted;
   public Transform[] pages;
   public MenuMission ()
   {
	dir=-1;
	alphaCount=1;
   }
   
   public virtual void Start ()
   {
	dir=0;
   }
   
   public virtual void Update ()
   {
   // Does nothing unless menu ID 10 is showing.
   if(menuCtrl.menuID!=10) return;
   
   if(dir==0){
   	// A change is detected against lastMissionID, which is updated at once, so one change starts
   	// exactly one slide.
   	if(menuCtrl.missionID[menuCtrl.gameMode]>lastMissionID){
		Vector3 pagePos = pages[1].localPosition;
		pagePos.x = 1280f;
		pages[1].localPosition = pagePos;
		UpdateMission( 1 );
		lastMissionID=menuCtrl.missionID[menuCtrl.gameMode];
		dir=1;
	}else if(menuCtrl.missionID[menuCtrl.gameMode]<lastMissionID){
		Vector3 pagePos = pages[1].localPosition;
		pagePos.x = -1280f;
		pages[1].localPosition = pagePos;
		UpdateMission( 1 );
		lastMissionID=menuCtrl.missionID[menuCtrl.gameMode];
		dir=-1;
	}
	}else if(dir==1){
		// Exponential easing: each frame covers a fraction of the remaining gap, 6×deltaTime until
		// halfway and 12×deltaTime after. At 60 fps, the first step from 0 reaches -128. The gap
		// never closes exactly, so -1278 counts as arrival.
		if(pages[0].localPosition.x>-640){
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x=pages[0].localPosition.x+6*Time.deltaTime*(-1280-pages[0].localPosition.x);
			pages[0].localPosition = pagePos;
		} else if(pages[0].localPosition.x>-1278){
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x=pages[0].localPosition.x+12*Time.deltaTime*(-1280-pages[0].localPosition.x);
			pages[0].localPosition = pagePos;
		} else {
			// Copying page 1 into page 0 before recentring keeps the shown mission the same when
			// page 0 jumps back.
			UpdateMission(0);
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x = 0f;
			pages[0].localPosition = pagePos;
			dir=0;
		}
	}else if(dir==-1){
		if(pages[0].localPosition.x<640){
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x=pages[0].localPosition.x+6*Time.deltaTime*(1280-pages[0].localPosition.x);
			pages[0].localPosition = pagePos;
		} else if(pages[0].localPosition.x<1278){
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x=pages[0].localPosition.x+12*Time.deltaTime*(1280-pages[0].localPosition.x);
			pages[0].localPosition = pagePos;
		} else {
			UpdateMission(0);
			Vector3 pagePos = pages[0].localPosition;
			pagePos.x = 0f;
			pages[0].localPosition = pagePos;
			dir=0;
		}
	}
   
   }
  
   public virtual void UpdateMission (int page)
   {
	if(page==1){
		// Mission numbers are shown 1-based. PV uses "#,##0.0", so 1234.5 reads 1,234.5.
		textMissionTitle[1].text = menuText.tarrDynamic[13]+(menuCtrl.missionID[menuCtrl.gameMode]+1);
		textMissionCost[1].text=menuText.tarrDynamic[14]+"<b>"+ GameData.campaignData[menuCtrl.gameMode].missionData[menuCtrl.missionID[menuCtrl.gameMode]].fuel +"</b>";
		textMissionPV[1].text=menuText.tarrDynamic[15]+"<b>"+ GameData.campaignData[menuCtrl.gameMode].missionData[menuCtrl.missionID[menuCtrl.gameMode]].PV.ToString("#,##0.0")+"</b>";
		textMissionReward[1].text = GameData.campaignData[menuCtrl.gameMode].missionData[menuCtrl.missionID[menuCtrl.gameMode]].rewardFund.ToString("#,##0");
		
		// A missionState of -1 means locked, with placeholder text and the locked picture. A state
		// of 0 or more shows the description, and 1 or more also shows the completed mark.
		if(GameData.gameSave.campaignSave[menuCtrl.gameMode].missionState[menuCtrl.missionID[menuCtrl.gameMode]]>=0) {
			textMissionDescp[1].text = GameData.campaignData[menuCtrl.gameMode].missionData[menuCtrl.missionID[menuCtrl.gameMode]].descript;
			if(GameData.gameSave.campaignSave[menuCtrl.gameMode].missionState[menuCtrl.missionID[menuCtrl.gameMode]]>=1){
				imageCompleted[1].gameObject.SetActive(true);
			}else {
				imageCompleted[1].gameObject.SetActive(false);
			}
		} else {
		textMissionDescp[1].text=menuText.tarrDynamic[51];
		imageCompleted[1].gameObject.SetActive(false);
		}
		
		if(GameData.gameSave.campaignSave[menuCtrl.gameMode].missionState[menuCtrl.missionID[menuCtrl.gameMode]]==-1) {
			PicsMission[1].sprite=picsLocked;
		} else if(menuCtrl.gameMode==0){
			PicsMission[1].sprite = picsTrain[menuCtrl.missionID[menuCtrl.gameMode]];
		} else if(menuCtrl.gameMode==1){
			PicsMission[1].sprite = picsCamp01[menuCtrl.missionID[menuCtrl.gameMode]];
		} else if(menuCtrl.gameMode==2){
			PicsMission[1].sprite = picsCamp02[menuCtrl.missionID[menuCtrl.gameMode]];
		}
		
	}else if(page==0){
		textMissionTitle[0].text = textMissionTitle[1].text;
		textMissionDescp[0].text = textMissionDescp[1].text;
		textMissionReward[0].text = textMissionReward[1].text;
		textMissionCost[0].text = textMissionCost[1].text;
		textMissionPV[0].text = textMissionPV[1].text;
		PicsMission[0].sprite = PicsMission[1].sprite;
		if(imageCompleted[1].gameObject.activeSelf) imageCompleted[0].gameObject.SetActive(true);
		else imageCompleted[0].gameObject.SetActive(false);
		
	}
   }

   public virtual void InitMission ()
   {
	// Page 1 must be filled first because page 0 copies it. Setting lastMissionID keeps Update
	// from animating this selection.
	UpdateMission(1);
	UpdateMission(0);
	lastMissionID=menuCtrl.missionID[menuCtrl.gameMode];
   }

	public virtual void Main ()
	{
	
	}
	
}
