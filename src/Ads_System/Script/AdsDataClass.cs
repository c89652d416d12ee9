/**
 * <summary>
 * 広告設定データ (AdsWWW が設定ファイルから書き込む)
 * </summary>
 */
public class AdsDataClass
{
	/// <summary>
	/// The networks a wall interstitial can use, chosen by E_AdnWI_Android1 and E_AdnWI_Android2.
	/// </summary>
	public enum enumAdnWInters
	{
		Adfuri,
		Aid,
		imobile,
		Nend,
	}

	/// <summary>
	/// None comes first, so a target whose value is never set stays None. ctrlShowWall copies the
	/// chosen value into E_ShowWall.
	/// </summary>
	public enum enumAdnWall_Android
	{
		None,
		AppliPromotion,
		imobile,
		Adfuri,
	}

	[System.Serializable]
	public class AdsDataBanner
	{
		public float fSwitchTime;
		public int iRateAdfuri;
		public int iRateNend;
		public int iRateIm;
	}

	[System.Serializable]
	public class AdsDataIcon
	{
		public float fSwitchTime;
		public int iRateNend;
		public int iRateIm;
	}

	[System.Serializable]
	public class AdsDataUInters
	{
		public int iFrequency;
		public float fInterval;
		public int iRateAdfuri;
		public int iRateNend;
		public int iRateIm;
		public int iRateAid;
	}

	[System.Serializable]
	public class AdsDataWInters
	{
		public int iFrequency;
		public int iWFrequency;
		public float fInterval1;
		public float fInterval2;
		public enumAdnWInters E_AdnWI_Android1;
		public enumAdnWInters E_AdnWI_Android2;
	}

	[System.Serializable]
	public class AdsDataInters
	{
		/// <summary>
		/// Both interstitial groups are created with their container, so neither is null unless it
		/// is replaced.
		/// </summary>
		public AdsDataUInters C_AdsDataUInters = new AdsDataUInters();
		public AdsDataWInters C_AdsDataWInters = new AdsDataWInters();
	}

	[System.Serializable]
	public class AdsDataWallTarget
	{
		public enumAdnWall_Android E_AdnWall_Android;
	}

	[System.Serializable]
	public class AdsDataWall
	{
		/// <summary>
		/// There are exactly three wall targets, at indices 0 to 2, which ctrlShowWall addresses as
		/// 1 to 3.
		/// </summary>
		public AdsDataWallTarget[] CArr_AdsDataWallTarget = { new AdsDataWallTarget(), new AdsDataWallTarget(), new AdsDataWallTarget() };
	}
}
