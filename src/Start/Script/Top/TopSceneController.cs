/*
 * Title-screen manager. Awake sets TopSceneFlg and clears GamePlayFlg, and OnDestroy clears
 * TopSceneFlg. Game_IStart plays the title BGM, shows the TopScene character stand and enables
 * both button flags.
 */
using UnityEngine;

// タイトル画面の管理
public class TopSceneController : GameManager {

	public static bool TopSceneFlg = false; // タイトル画面表示中

	// 次のシーンの広告設定(OnLevelWasLoaded)より先にフラグを立てる
	public new void Awake() {
		base.Awake();
		TopSceneFlg = true;
		GamePlayFlg = false;
	}

	private void OnDestroy() {
		TopSceneFlg = false;
	}

	protected override void Game_IStart() {
		GC.C_AudioManager._Play("BGM_Top");
		if (null != CharaManager.Instance) {
			CharaManager.Instance.ChangeCharaStand(CharaDeclaration.EnumCharaType.TopScene);
		}
		BtnActController.AppButtonFlg = true;
		BtnActController.GameButtonFlg = true;
	}
}
