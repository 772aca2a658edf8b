// Stand-in for the platform plugin that JSInterface talks to with SendMessage("cs...") (not the real plugin): cloud copy kept in memory, rewarded video always completes.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class PlatformPlugin : MonoBehaviour
	{
		public static byte[] cloud;
		public static bool noFill;
		public static readonly List<string> calls = new List<string>();

		void Record(string call)
		{
			calls.Add(call);
			Engine.Log?.Invoke("PlatformPlugin " + call);
		}

		public void csSaveGame(byte[] data)
		{
			Record("csSaveGame");
			cloud = (byte[])data.Clone();
			SendMessage("jsCloudButtons", 1);
		}

		public void csLoadGame()
		{
			Record("csLoadGame");
			if (cloud == null)
			{
				SendMessage("jsCloudButtons", 4);
				return;
			}
			SendMessage("jsCloudToLocal", (byte[])cloud.Clone());
			SendMessage("jsCloudButtons", 2);
		}

		/// <summary>
		/// The answer comes at once in this call, with no video shown; noFill picks the no-fill
		/// reply.
		/// </summary>
		public void csShowReward()
		{
			Record("csShowReward");
			SendMessage(noFill ? "jsHandleNoFill" : "jsHandleReward");
		}

		public void csShowInterstitial() { Record("csShowInterstitial"); }
		public void csSetTime(double time) { Record("csSetTime " + time.ToString(CultureInfo.InvariantCulture)); }
		public void csSetProgress(float progress) { Record("csSetProgress " + progress.ToString(CultureInfo.InvariantCulture)); }
		public void csCloudSaveUI() { Record("csCloudSaveUI"); }

		internal static void ResetState()
		{
			cloud = null;
			noFill = false;
			calls.Clear();
		}
	}
}
