/*
 * Keeps ad display state only, calling no ad network. The first AdsManager to wake becomes
 * instance and builds its banner and icon slots from the inspector counts. Its Start asks the
 * AdsWWW on the same object to fetch the settings, and AdAwake, called once they are in, sets
 * blAdAwake. Callers switch banners and icons by 1-based number and pick a wall whose network
 * comes from the wall settings. Each change is logged and kept in flags that other code reads.
 */
using UnityEngine;

/**
 * <summary>
 * 広告管理クラス (広告ネットワークは組み込まず、表示状態を持つ)
 * </summary>
 */
public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	[System.Serializable]
	public class AdsWWWInfo
	{
		public string URL;		// 設定ファイルの場所
		public string Ver;		// バージョンファイル名
		public string Setting;	// 設定ファイル名
		public float fTimeOut = 5.0f;
	}

	[System.Serializable]
	public class AdsDebugWWW
	{
		public string strEtc = "";
	}

	public class GcAdsBanner
	{
		public AdsDataClass.AdsDataBanner C_AdsDataBanner = new AdsDataClass.AdsDataBanner();
		public bool blShow;	// 表示中
	}
	public class AdsBanner
	{
		public GcAdsBanner gcAdsBanner = new GcAdsBanner();
	}

	public class GcAdsIcon
	{
		public AdsDataClass.AdsDataIcon C_AdsDataIcon = new AdsDataClass.AdsDataIcon();
		public bool blShow;	// 表示中
	}
	public class AdsIcon
	{
		public GcAdsIcon gcAdsIcon = new GcAdsIcon();
	}

	public class GcAdsInters
	{
		public AdsDataClass.AdsDataInters C_AdsDataInters = new AdsDataClass.AdsDataInters();
	}
	public class AdsInters
	{
		public GcAdsInters gcAdsInters = new GcAdsInters();
	}

	public class GcAdsWall
	{
		public AdsDataClass.AdsDataWall C_AdsDataWall = new AdsDataClass.AdsDataWall();
	}
	public class AdsWall
	{
		public GcAdsWall gcAdsWall = new GcAdsWall();
	}

	public bool bAdsDebug;
	public AdsWWWInfo C_AdsWWWInfo = new AdsWWWInfo();
	public AdsDebugWWW C_AdsDebugWWW = new AdsDebugWWW();
	public int iBannerNumInspector = 3;
	public int iIconNumInspector = 1;

	[HideInInspector]
	public AdsBanner[] CArr_AdsBanner;
	[HideInInspector]
	public AdsIcon[] CArr_AdsIcon;
	[HideInInspector]
	public AdsInters C_AdsInters = new AdsInters();
	[HideInInspector]
	public AdsWall C_AdsWall = new AdsWall();

	[HideInInspector]
	public bool blAdAwake;	// 設定の読み込み完了
	[HideInInspector]
	public AdsDataClass.enumAdnWall_Android E_ShowWall;	// 最後に表示したウォール

	void Awake()
	{
		// A later AdsManager leaves instance as it is and builds no slots, and its Start does
		// nothing.
		if(instance == null)
		{
			instance = this;
			// With the defaults this gives 3 banners and 1 icon.
			CArr_AdsBanner = new AdsBanner[iBannerNumInspector];
			for(int i = 0; i < iBannerNumInspector; i++)
			{
				CArr_AdsBanner[i] = new AdsBanner();
			}
			CArr_AdsIcon = new AdsIcon[iIconNumInspector];
			for(int i = 0; i < iIconNumInspector; i++)
			{
				CArr_AdsIcon[i] = new AdsIcon();
			}
		}
	}

	void Start()
	{
		if(instance == this)
		{
			GetComponent<AdsWWW>().WWWConnectStart();
		}
	}

	// 設定の読み込み完了 (AdsWWW から呼ばれる)
	public void AdAwake()
	{
		blAdAwake = true;
		Debug.Log("AdsManager: AdAwake");
	}

	// バナーの表示切替 (番号は1から)
	public void ctrlShowBanner(int iNo, bool bShow)
	{
		// Numbers outside 1 to the slot count are ignored, such as banner 4 of 3. Setting the
		// state a slot already has logs nothing.
		if(iNo >= 1 && iNo <= CArr_AdsBanner.Length && CArr_AdsBanner[iNo-1].gcAdsBanner.blShow != bShow)
		{
			CArr_AdsBanner[iNo-1].gcAdsBanner.blShow = bShow;
			Debug.Log("AdsManager: banner" + iNo + (bShow ? " show" : " hide"));
		}
	}

	// アイコンの表示切替 (番号は1から)
	public void ctrlShowIcon(int iNo, bool bShow)
	{
		if(iNo >= 1 && iNo <= CArr_AdsIcon.Length && CArr_AdsIcon[iNo-1].gcAdsIcon.blShow != bShow)
		{
			CArr_AdsIcon[iNo-1].gcAdsIcon.blShow = bShow;
			Debug.Log("AdsManager: icon" + iNo + (bShow ? " show" : " hide"));
		}
	}

	// 設定が指定するネットワークのウォールを表示
	public void ctrlShowWall(int iNo)
	{
		// iNo counts from 1, so ctrlShowWall(2) reads the second target's network.
		E_ShowWall = C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iNo-1].E_AdnWall_Android;
		Debug.Log("AdsManager: wall" + iNo + " " + E_ShowWall);
	}
}
