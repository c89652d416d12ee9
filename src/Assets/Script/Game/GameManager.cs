/*
 * Base behaviour for game scenes. Start registers five sounds through C_AudioManager and then
 * calls Game_IStart, which subclasses override to do their own setup. The static fields are shared
 * by every instance. Brack_IN and Brack_OUT each spawn the Effect_Brack prefab under the
 * EffectPanel-tagged object and tween its alpha with the last two values swapped.
 */
using UnityEngine;
using MyLibrary;

public class GameManager : MonoBehaviour {

 	public const int TextLineCount = 5;

	private static bool GameManagerInitFlg;	//GameManagerロードフラグ.
	public static bool CSVLoadFlg;					// CSV読込確認フラグ.
	public static string[,,] LoadText; // 読み込んだCSVのテキスト格納
	public static string[,] LoadResultsText; // 読み込んだResults格納
	
	CharaManager C_CharaManager;
	static bool AwakeFlg = false;

	public static bool GamePlayFlg = false;
	
	public void Awake() {
		
		if (!GameManagerInitFlg) {
			GameManagerInitFlg = true;
		}
	}
	
	void Start() {
	
		// AwakeFlg is static, so only the first GameManager to start registers the sounds, and
		// later scenes skip this step.
		if (!AwakeFlg) {
			GC.C_AudioManager._SetData("BGM_Top",enumSoundType.BGM,true,1.0f,true);
			GC.C_AudioManager._SetData("BGM_GameMain",enumSoundType.BGM,true,0.4f,true);
			GC.C_AudioManager._SetData("BGM_Results",enumSoundType.BGM,true,0.8f,true);
			GC.C_AudioManager._SetData("SE_Button",enumSoundType.SE,true,1.0f,false);
			GC.C_AudioManager._SetData("SE_GameStart",enumSoundType.SE,true,1.0f,false);
			AwakeFlg = true;
		}
		
		Game_IStart();
	}
	
	// サブクラスが上書きしてstartの代わりに初期化を行う
	protected virtual void Game_IStart(){ }
	
	// オブジェクトが消える演出
	public static void Brack_IN(){
		// Does nothing when no object carries the EffectPanel tag.
		if (null != GameObject.FindGameObjectWithTag("EffectPanel")) {
			GameObject Obj = MyMethod._ObjectInstanceStartRetrun("Effect/Effect_Brack",GameObject.FindGameObjectWithTag("EffectPanel").transform);
			MyMethod._setTweenAlpha(ref Obj,0.8f,1.0f,0.0f);
			// The spawned effect's EndAnimeTarget then destroys the effect when its EndEvent runs.
			Obj.GetComponent<EndAnimeTarget>().blDestroyFlg = true;
			Obj = null;
		}
	}

	// オブジェクトが消える演出.
	public static void Brack_OUT(){
		if (null != GameObject.FindGameObjectWithTag("EffectPanel")) {
			GameObject Obj = MyMethod._ObjectInstanceStartRetrun("Effect/Effect_Brack",GameObject.FindGameObjectWithTag("EffectPanel").transform);
			MyMethod._setTweenAlpha(ref Obj,0.8f,0.0f,1.0f);
			Obj.GetComponent<EndAnimeTarget>().blDestroyFlg = true;
			Obj = null;
		}
	}
}
