//広告
using UnityEngine;

public class CallBack : MonoBehaviour {

	//=============================================================
	//デストロイ
	//=============================================================
	void OnDestroy () {
	}

		//コールバック
	public void callBack()
	{
		// Runs when AdsManagerVideo reports a finished play, and re-enables both the app and game
		// buttons.
		BtnActController.AppButtonFlg = true;
		BtnActController.GameButtonFlg = true;
		Debug.Log("CallBack Success!! I am CallBack.cs");
	}
}
