/*
 * Fades the mission picture out, swaps its sprite for the mission now selected in the menu, then
 * fades it back in, one step per FixedUpdate. dir holds the phase: -1 fading out, 1 fading in, 0
 * shown and watching for a new game mode or mission. alphaCount counts tenths of alpha from 0 to
 * 10. Whenever the menu is not on screen 10 the picture is hidden and the cycle reset, so it fades
 * in again on return.
 */
using UnityEngine;



using UnityEngine.UI;

[System.Serializable]
public class MissionPics : MonoBehaviour
{
	public MenuControl menuCtrl;

	public Sprite picsLocked;

	public Sprite[] picsTrain;

	public Sprite[] picsCamp01;

	public Sprite[] picsCamp02;

	public Image missionPic;

	public int lastGameMode;

	public int lastMapID;

	public int dir;

	public int alphaCount;

	public MissionPics()
	{
		dir = -1;
		// Starting at 1 means the first fade-out step reaches 0, so the sprite is swapped at once.
		alphaCount = 1;
	}

	public virtual void Start()
	{
		dir = -1;
		alphaCount = 1;
	}

	public virtual void FixedUpdate()
	{
		if (menuCtrl.menuID != 10)
		{
			dir = -1;
			alphaCount = 1;
			Color color = missionPic.color;
			color.a = 0;
			missionPic.color = color;
		}
		else if (dir == 0)
		{
			if (menuCtrl.gameMode != lastGameMode || menuCtrl.missionID[menuCtrl.gameMode] != lastMapID)
			{
				dir = -1;
			}
		}
		else if (dir == -1)
		{
			alphaCount--;
			// A locked picture skips the fade and jumps straight to 0.
			if (missionPic.sprite == picsLocked)
			{
				alphaCount = 0;
			}
			// For example, alphaCount 7 gives alpha 0.7.
			float alpha = (float)alphaCount / 10f;
			Color color = missionPic.color;
			color.a = alpha;
			missionPic.color = color;
			if (alphaCount == 0)
			{
				dir = 1;
				// A missionState of -1 shows the locked sprite. Otherwise the mission ID indexes
				// the array for game mode 0, 1 or 2, and any other mode keeps the old sprite.
				if (GameData.gameSave.campaignSave[menuCtrl.gameMode].missionState[menuCtrl.missionID[menuCtrl.gameMode]] == -1)
				{
					missionPic.sprite = picsLocked;
				}
				else if (menuCtrl.gameMode == 0)
				{
					missionPic.sprite = picsTrain[menuCtrl.missionID[menuCtrl.gameMode]];
				}
				else if (menuCtrl.gameMode == 1)
				{
					missionPic.sprite = picsCamp01[menuCtrl.missionID[menuCtrl.gameMode]];
				}
				else if (menuCtrl.gameMode == 2)
				{
					missionPic.sprite = picsCamp02[menuCtrl.missionID[menuCtrl.gameMode]];
				}
				// These are remembered so the shown phase can spot a new selection.
				lastGameMode = menuCtrl.gameMode;
				lastMapID = menuCtrl.missionID[menuCtrl.gameMode];
			}
		}
		else if (dir == 1)
		{
			alphaCount++;
			if (missionPic.sprite == picsLocked)
			{
				alphaCount = 10;
			}
			float alpha = (float)alphaCount / 10f;
			Color color = missionPic.color;
			color.a = alpha;
			missionPic.color = color;
			if (alphaCount == 10)
			{
				dir = 0;
			}
		}
	}
}
