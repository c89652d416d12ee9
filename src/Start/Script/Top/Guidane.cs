/*
 * A guidance panel that hides banners 1 to 3 on Start and closes after enough taps. Close waits
 * 0.765 seconds, destroys the panel, sets banners from GameManager.GamePlayFlg and
 * TopSceneController.TopSceneFlg, and re-enables input.
 */
using UnityEngine;
using System.Collections;

public class Guidane : MonoBehaviour
{
		public int SkipCount;		// スキップカウント開始
		private int intCount;
		private bool IePlayFlg = false;


		// 広告制御
		void Awake ()
		{
				BtnActController.AppButtonFlg = true;
		}
		void Start ()
		{
				AdsManager.instance.ctrlShowBanner (1, false);
				AdsManager.instance.ctrlShowBanner (2, false);
				AdsManager.instance.ctrlShowBanner (3, false);
		}


		public void CloseGuidane ()
		{
				// With SkipCount 2, the first two calls only raise intCount to 2 and the third
				// starts Close. After that, IePlayFlg makes any further calls do nothing.
				if (!IePlayFlg && intCount >= SkipCount) {
						BtnActController.AppButtonFlg = false;
						IePlayFlg = true;
						StartCoroutine ("Close");
				} else if (!IePlayFlg) {
						++intCount;
				} // ガイドンスとじ
		}


		IEnumerator Close ()
		{
				float WaitTime = 0.765f;
		
				yield return new WaitForSeconds (WaitTime);
			
				Destroy (this.gameObject);

				// 広告のセットを変える.
				if (GameManager.GamePlayFlg) {
						AdsManager.instance.ctrlShowBanner (1, true);
						AdsManager.instance.ctrlShowBanner (2, false);
				} else {
						AdsManager.instance.ctrlShowBanner (1, false);
						AdsManager.instance.ctrlShowBanner (2, true);
				}
				AdsManager.instance.ctrlShowBanner (3, TopSceneController.TopSceneFlg);

				Resources.UnloadUnusedAssets ();
		
				BtnActController.AppButtonFlg = true;
		
				if (GameManager.GamePlayFlg) {
						GameMain.GameMainFlg = true;
				} else {
						BtnActController.GameButtonFlg = true;
				}
		
		}


}
