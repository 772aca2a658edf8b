// The JSInterface object of the splash, kept by DontDestroyOnLoad: JSInterface, the Unity IAP store, StoreControl and the platform plugin stand-in.
using UnityEngine;

public static class Services
{
	public static GameObject Create()
	{
		GameObject go = Build.Go("JSInterface");
		go.AddComponent<JSInterface>();
		MyIAPManager iap = go.AddComponent<MyIAPManager>();
		go.AddComponent<StoreControl>().myIAP = iap;
		go.AddComponent<PlatformPlugin>();
		return go;
	}
}
