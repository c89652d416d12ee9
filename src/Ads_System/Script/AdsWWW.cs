/*
 * Loads ad settings for the ad manager and starts it with them. A version number is fetched first
 * and compared with the one stored in PlayerPrefs; if the server's is not newer, the settings JSON
 * is read from the local cache, otherwise from the server. A file fetched from the server is
 * written to the cache and its version is stored. Each JSON entry is then copied into the banner,
 * icon, interstitial and wall data on AdsManager.instance, and AdAwake is called, also on the
 * early exits.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


/**
 * <summary>
 * WWW制御クラス
 * </summary>
 */
public class AdsWWW : MonoBehaviour
{
	/**
	* <summary>
	* 開始
	* </summary>
	* <param name="nothing"></param>
	* <returns>nothing</returns>
	*/
	public void WWWConnectStart()
	{
		// When debug mode is on, each step appends a line to the strEtc text on the manager's
		// debug object.
		if(AdsManager.instance.bAdsDebug)
		{
			AdsManager.instance.C_AdsDebugWWW.strEtc += "---WWWConnectStart---"+"\n";	
		}
		// The coroutine is started by its string name, so a rename of scWWWConnectStart must also
		// change this string.
		StartCoroutine("scWWWConnectStart");
	}


	/**
	* <summary>
	* NOTE タイムアウトチェック
	* </summary>
	* <param name="www"></param>
	* <param name="fTimeOut"></param>
	* <returns></returns>
	*/  
	IEnumerator ResponceCheckForTimeOutWWW( WWW www , float fTimeOut)
	{
		// Waits frame by frame until the request is done or fTimeOut seconds have passed. It does
		// not cancel the request, so callers must check isDone afterwards. For example, with a
		// request at 10.0 and fTimeOut 3, the loop stops at the first frame at or after 13.0.
		var fRequestTime = Time.time;
		while(!www.isDone)
		{
			if(Time.time - fRequestTime < fTimeOut)
			{
				yield return null;
			}
			else
			{
				break;
			}
		}
		yield return null;
	}


	/**
	* <summary>
	* 実処理
	* </summary>
	* <param name="nothing"></param>
	* <returns>nothing</returns>
	*/
	IEnumerator scWWWConnectStart()
	{
		if(AdsManager.instance.bAdsDebug)
		{
			AdsManager.instance.C_AdsDebugWWW.strEtc += "---scWWWConnectStart---"+"\n";	
		}

		string strAdsParse = null;
		IList AdsParse = null;

		// The version file is found at URL + Ver, and its text must be a bare integer for the
		// int.Parse calls below.
		WWW wwwVer = new WWW(AdsManager.instance.C_AdsWWWInfo.URL+AdsManager.instance.C_AdsWWWInfo.Ver);

		int iFileVer;

		// Debug and release builds keep separate stored versions under separate keys. A stored
		// value of 0 means no settings file has yet been cached.
		if(AdsManager.instance.bAdsDebug)
		{
			iFileVer = PlayerPrefs.GetInt("AdsVer_Dev",0);	
		}
		else
		{
			iFileVer = PlayerPrefs.GetInt("AdsVer_Pub",0);		
		}

		bool bChkLocal = false;
		bool bFileLoad = false;

		yield return StartCoroutine( ResponceCheckForTimeOutWWW( wwwVer , AdsManager.instance.C_AdsWWWInfo.fTimeOut) );



		// A request that is still pending counts as a failure, the same as an error.
		if ( !wwwVer.isDone || wwwVer.error != null )
		{
			if (AdsManager.instance.bAdsDebug)
			{
				AdsManager.instance.C_AdsDebugWWW.strEtc += "Ver Get Miss\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "\n";
			}

			// With no cached version there is nothing local to fall back on, so the ad system
			// starts with the settings it already has.
			if(iFileVer == 0)
			{
				AdsManager.instance.AdAwake();

				yield break;
			}
			else
			{
				bChkLocal = true;
			}
		}
		else
		{
			if (AdsManager.instance.bAdsDebug)
			{
				AdsManager.instance.C_AdsDebugWWW.strEtc += "Ver Get OK\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "▼File Path▼\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += AdsManager.instance.C_AdsWWWInfo.URL+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += AdsManager.instance.C_AdsWWWInfo.Ver+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "WWWVer => "+wwwVer.text+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "iFileVer => "+iFileVer+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "\n";
			}

			// Uses the cache when the server version is not newer. For example, server "3" with
			// stored 3 loads locally, while server "4" fetches the file anew.
			if( int.Parse(wwwVer.text) <= iFileVer)
			{
				bChkLocal = true;
			} 
		}
		// 仮ファイルのバージョンチェック


		if(bChkLocal)
		{
			// ローカルロード
			if (AdsManager.instance.bAdsDebug)
			{
				AdsManager.instance.C_AdsDebugWWW.strEtc += "NowVer LocalLoad"+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "▼File Path▼"+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += Application.temporaryCachePath+"/"+AdsManager.instance.C_AdsWWWInfo.Setting+"\n";
				AdsManager.instance.C_AdsDebugWWW.strEtc += "\n";
			}

			WWW www = new WWW("file://"+Application.temporaryCachePath+"/"+AdsManager.instance.C_AdsWWWInfo.Setting);

			// タイムアウトのチェック
			yield return StartCoroutine( ResponceCheckForTimeOutWWW( www , AdsManager.instance.C_AdsWWWInfo.fTimeOut) );

			// If the local read fails, bFileLoad stays false and the server fetch below runs as a
			// fallback.
			if ( !www.isDone || www.error != null )
			{
				bFileLoad = false;

				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "LocalLoad Miss"+"\n";
					AdsManager.instance.C_AdsDebugWWW.strEtc += "\n";
				}
			}
			else
			{
				bFileLoad = true;

				strAdsParse = www.text;

				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "LocalLoad Success"+"\n";
				}

				//Parse
				AdsParse = Json.Deserialize(strAdsParse) as IList;

				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "Parse Success"+"\n";
				}
			}
		}


		// Runs when the cache was not chosen or could not be read. This request uses a fixed
		// 5-second timeout, not fTimeOut.
		if(!bFileLoad)
		{
			// 新規ファイルをとりに行く
			WWW www = new WWW(AdsManager.instance.C_AdsWWWInfo.URL+AdsManager.instance.C_AdsWWWInfo.Setting);

			// タイムアウトのチェック
			yield return StartCoroutine( ResponceCheckForTimeOutWWW( www , 5.0f ) );

			if ( !www.isDone || www.error != null )
			{
				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "NewFileGet Miss DefaultSetting"+"\n";
					AdsManager.instance.C_AdsDebugWWW.strEtc += "\n";
				}

				AdsManager.instance.AdAwake();

				yield break;
			}
			else
			{
				// 成功時の処理


				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "NewFileGet Success"+"\n";
				}


				// ローカルファイルに保存
				System.IO.File.WriteAllBytes(Application.temporaryCachePath+"/"+System.IO.Path.GetFileName(www.url), www.bytes);

				// テキスト取得
				strAdsParse = www.text;

				Debug.Log (strAdsParse);


				//Parse
				AdsParse = Json.Deserialize(strAdsParse) as IList;

				if (AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += "Parse Success"+"\n";
				}

		
				// The version is stored only after a file from the server has been saved, so a
				// later run with the same server version reads this cached copy.
				if(AdsManager.instance.bAdsDebug)
				{
					PlayerPrefs.SetInt("AdsVer_Dev",int.Parse(wwwVer.text));	
				}
				else
				{
					PlayerPrefs.SetInt("AdsVer_Pub",int.Parse(wwwVer.text));	
				}
				PlayerPrefs.Save();
			}
		}




		int iNum = 0;
		// Each element of the JSON array must be an object with an "adType" string. Entries with
		// other types are skipped.
		foreach (IDictionary AdsData in AdsParse)
		{
			switch((string)AdsData["adType"])
			{
				// Banner
			case "banner":

				// MiniJSON returns whole numbers as long and decimals as double, hence the
				// two-step casts here and below.
				iNum = (int)((long)AdsData["number"]);


				// "number" is 1-based and maps to CArr_AdsBanner[number-1]. Entries outside 1 to
				// iBannerNumInspector are ignored.
				if(iNum >= 1 && iNum <= AdsManager.instance.iBannerNumInspector)
				{
					if(AdsManager.instance.bAdsDebug)
					{
						AdsManager.instance.C_AdsDebugWWW.strEtc += (string)AdsData["adType"] + iNum + " Param Set Start\n";										
					}

					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.fSwitchTime = (float)((double)AdsData["switchTime"]);
					// Only banner 1 takes the Adfuri rate from the file. Every other banner has it
					// set to 0.
					if (iNum == 1)
					{
						AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateAdfuri = (int)((long)AdsData["rateAdfuri"]);		
					}
					else
					{
						AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateAdfuri = 0;				
					}

					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateNend = (int)((long)AdsData["rateNend"]);
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateIm = (int)((long)AdsData["rateImobile"]);
				}
				break;

				// Icon
			case "icon":

				iNum = (int)((long)AdsData["number"]);

				// Same 1-based range check as for banners, against iIconNumInspector and
				// CArr_AdsIcon.
				if(iNum >= 1 && iNum <= AdsManager.instance.iIconNumInspector)
				{
					if(AdsManager.instance.bAdsDebug)
					{
						AdsManager.instance.C_AdsDebugWWW.strEtc += (string)AdsData["adType"] + iNum + " Param Set Start\n";										
					}

					AdsManager.instance.CArr_AdsIcon[iNum-1].gcAdsIcon.C_AdsDataIcon.fSwitchTime = (float)((double)AdsData["switchTime"]);

					AdsManager.instance.CArr_AdsIcon[iNum-1].gcAdsIcon.C_AdsDataIcon.iRateNend = (int)((long)AdsData["rateNend"]);
					AdsManager.instance.CArr_AdsIcon[iNum-1].gcAdsIcon.C_AdsDataIcon.iRateIm = (int)((long)AdsData["rateImobile"]);
				}
				break;

				// Inters Unity
			case "intersU":

				if(AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += AdsData["adType"]+" Param Set Start\n";										
				}

				// "intersU" fills the single interstitial's C_AdsDataUInters block with frequency,
				// interval and four rates.
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.iFrequency = (int)((long)AdsData["frequency"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.fInterval = (float)((double)AdsData["interval"]);

				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.iRateAdfuri = (int)((long)AdsData["rateAdfuri"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.iRateNend = (int)((long)AdsData["rateNend"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.iRateIm = (int)((long)AdsData["rateImobile"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataUInters.iRateAid = (int)((long)AdsData["rateAid"]);

				break;

				// Inters World
			case "intersW":

				if(AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += AdsData["adType"]+" Param Set Start\n";										
				}

				// "intersW" uses numbered keys: frequency1 and frequency2, and interval1 and
				// interval2.
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.iFrequency = (int)((long)AdsData["frequency1"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.iWFrequency = (int)((long)AdsData["frequency2"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.fInterval1 = (float)((double)AdsData["interval1"]);
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.fInterval2 = (float)((double)AdsData["interval2"]);

				// target1 and target2 name the networks for the two interstitial slots.
				setIntersWAdn(1,(string)AdsData["target1"]);
				setIntersWAdn(2,(string)AdsData["target2"]);

				break;

				// Wall
			case "wall":

				if(AdsManager.instance.bAdsDebug)
				{
					AdsManager.instance.C_AdsDebugWWW.strEtc += AdsData["adType"]+" Param Set Start\n";										
				}					
					
				// Wall targets 1 to 3 map to CArr_AdsDataWallTarget indexes 0 to 2.
				setWallAdn(1,(string)AdsData["target1"]);
				setWallAdn(2,(string)AdsData["target2"]);
				setWallAdn(3,(string)AdsData["target3"]);

				break;
			}
		}




		// Reached after all entries are applied, so the manager starts with the loaded values.
		AdsManager.instance.AdAwake();
	}

	/// <summary>
	/// Sets slot 1 when iTarget is 1 and slot 2 for any other value. A name matching no case leaves
	/// both slots unchanged.
	/// </summary>
	private void setIntersWAdn(int iTarget,string strAdn)
	{
		switch(strAdn)
		{
		// The names are compared case-sensitively, so "imobile" must match exactly.
		case "Adfuri":
			if(iTarget == 1)
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android1 = AdsDataClass.enumAdnWInters.Adfuri;
			}
			else
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android2 = AdsDataClass.enumAdnWInters.Adfuri;
			}
			break;
		case "Aid":
			if(iTarget == 1)
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android1 = AdsDataClass.enumAdnWInters.Aid;
			}
			else
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android2 = AdsDataClass.enumAdnWInters.Aid;
			}
			break;
		case "imobile":
			if(iTarget == 1)
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android1 = AdsDataClass.enumAdnWInters.imobile;
			}
			else
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android2 = AdsDataClass.enumAdnWInters.imobile;
			}
			break;
		case "Nend":
			if(iTarget == 1)
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android1 = AdsDataClass.enumAdnWInters.Nend;
			}
			else
			{
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.C_AdsDataWInters.E_AdnWI_Android2 = AdsDataClass.enumAdnWInters.Nend;
			}
			break;
		}
	}

	/// <summary>
	/// Every name sets a value: "Adcrops" and any unknown name both set None.
	/// </summary>
	private void setWallAdn(int iTarget,string strAdn)
	{
		switch(strAdn)
		{
		case "AppliPromotion":
			AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall_Android = AdsDataClass.enumAdnWall_Android.AppliPromotion;
			break;
		case "imobile":
			AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall_Android = AdsDataClass.enumAdnWall_Android.imobile;
			break;
		case "Adcrops":
			AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall_Android = AdsDataClass.enumAdnWall_Android.None;
			break;
		case "Adfuri":
			AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall_Android = AdsDataClass.enumAdnWall_Android.Adfuri;
			break;
		default:
			AdsManager.instance.C_AdsWall.gcAdsWall.C_AdsDataWall.CArr_AdsDataWallTarget[iTarget-1].E_AdnWall_Android = AdsDataClass.enumAdnWall_Android.None;
			break;
		}
	}
}
