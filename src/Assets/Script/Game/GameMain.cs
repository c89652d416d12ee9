/*
 * Play-screen manager. Awake sets the shared GamePlayFlg and OnDestroy clears it. Game_IStart
 * starts the play BGM, shows the character's playing stand and enables both button flags.
 */
using UnityEngine;

// ゲームプレイ画面の管理
public class GameMain : GameManager {

	public static bool GameMainFlg = false; // ゲーム操作可能

	// 次のシーンの広告設定(OnLevelWasLoaded)より先にフラグを立てる
	public new void Awake() {
		base.Awake();
		GamePlayFlg = true;
	}

	private void OnDestroy() {
		GamePlayFlg = false;
	}

	protected override void Game_IStart() {
		GC.C_AudioManager._Play("BGM_GameMain");
		if (null != CharaManager.Instance) {
			CharaManager.Instance.ChangeCharaStandinPlaying(0);
		}
		BtnActController.AppButtonFlg = true;
		BtnActController.GameButtonFlg = true;
	}
}
