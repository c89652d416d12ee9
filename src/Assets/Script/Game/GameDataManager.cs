/*
 * Keeps the game's progress as named strings in PlayerPrefs, one character per flag. C_GameData
 * entries are set in the Inspector. On Awake, any name without a stored key gets its initial
 * string written, and then every entry is loaded back from PlayerPrefs into PrsData. Later reads
 * go through _ReturnGameData or _ReturnGameOnlyData and use the in-memory copy. _SAVEGameDate
 * replaces one character and writes the string straight back to disk. Two helpers overwrite every
 * entry, with the initial or the full strings. All lookups are linear searches by name, and the
 * first matching name wins.
 */
using UnityEngine;

public class GameDataManager : MonoBehaviour {

	public const int MaxResults = 6;
	// 取得データ
	private int MAX_PrsDATA; // 取得保存数
	
	#region singleton
	
	private static GameDataManager myInstance;
	
	public static GameDataManager Instance {
		get {
			if (null == myInstance) {
				myInstance = GameObject.FindObjectOfType (typeof(GameDataManager)) as GameDataManager;
			}
			return myInstance;
		}
	}
	
	#endregion
	
	[System.Serializable]
	public class ClassGameData
	{
		// 記録するデータの名前.
		public string PrsDataName;

		// データの初期値.
		[SerializeField]
		private string PrsDataInit = "000000000";
		
		// データの最大値.
		[SerializeField]
		private string PrsDataMAX = "111111111";

		// 実際にセーブするデータ用.
		[HideInInspector]
		public string PrsData;
	
		// 最初から.
		public void InitData(){
			PrsData = PrsDataInit;
		}
	
		// データ空き埋め.
		public void MaxData(){
			PrsData = PrsDataMAX;
		}
	}
	
	[SerializeField]
	public ClassGameData[] C_GameData = new ClassGameData[2];
	
	public int _ResultsNo { get; set; } // リザルト結果を取得しておく
	public float _Percentage { get;	set; } // 記録割合を保存しておく
	public bool _SceneMoveFlg { get; set; } // シーン移動フラグ.
	
	private void Awake() {
		// An instance already found through Instance is still loaded. A second GameDataManager is
		// not loaded and does not replace the first.
		if (null == myInstance || this == myInstance) { // 先に Instance で探されていても読み込む
			myInstance = this;
			MAX_PrsDATA = C_GameData.Length;
			LOADGameDate();
		}
	}

	// セーブデータすべて読み込み.
	private void LOADGameDate() {
		for (int i = 0;i < MAX_PrsDATA;i++) {
			// Only missing keys are initialized, so existing progress is kept. GetPrsDate then
			// reads every entry, including the ones just written.
			if (!PlayerPrefs.HasKey (C_GameData[i].PrsDataName)) {
				C_GameData[i].InitData ();
				SetPrsDate (C_GameData[i].PrsDataName,C_GameData[i].PrsData);
			}
		}
		GetPrsDate ();
	}
	
	// 指定のセーブデータの特定の文字を変える.
	// 指定データ名　変更位置　変更文字(基本的に”1”.
	public void _SAVEGameDate(string prsName,int Index,char Data = '1')
	{
		for (int i = 0;i < MAX_PrsDATA;i++) {
			if (prsName == C_GameData[i].PrsDataName) {
				string bufferStr = C_GameData[i].PrsData; // 呼び出しておく.
				
				// 一部分だけ変える.
				C_GameData[i].PrsData = bufferStr.Substring (0,Index) + Data + bufferStr.Substring (Index + 1);
				
				SetPrsDate (C_GameData[i].PrsDataName,C_GameData[i].PrsData);
				return;
			}
			
		}
		// Reached only when no entry has this name, and then nothing is saved.
		Debug.Log ("Don't_SAVE-DATA");
	}
	
	// データの書き込み.
	private void SetPrsDate(string prsName,string prsData) {
		PlayerPrefs.SetString (prsName, prsData);
		PlayerPrefs.Save ();
	}

	// データの読み込み.
	private void GetPrsDate()
	{
		for (int i = 0;i < MAX_PrsDATA;i++) {
			C_GameData[i].PrsData = PlayerPrefs.GetString (C_GameData[i].PrsDataName);
		}
	}

	// 呼び出し用データ.
	public string _ReturnGameData(string prsName){
		for (int i = 0;i < MAX_PrsDATA;i++) {
			if (prsName == C_GameData[i].PrsDataName) {
				return C_GameData[i].PrsData;
			}
		}
		
		// For an unknown name, the gallery screens receive an empty string and build no entries.
		return string.Empty;
	}

	// 特定の文章を取り出す.
	public char _ReturnGameOnlyData(string prsName,int Index){
		for (int i = 0;i < MAX_PrsDATA;i++) {
			if (prsName == C_GameData[i].PrsDataName) {
				// Throws if Index is outside the stored string. The ' ' return below covers only
				// unknown names.
				return C_GameData[i].PrsData[Index];
			}
		}
		
		return ' ';
	}
		
	/// <summary>
	/// セーブデータをすべてリセットする(デバッグ用).
	/// </summary>
	public void deleteAllPlayerPrefs()
	{
		Debug.Log ("deleteAllPlayerPrefs");
		// DeleteAll clears every PlayerPrefs key, not just those named in C_GameData. Each entry
		// is then rewritten with its initial string.
		PlayerPrefs.DeleteAll();
		
		for (int i = 0;i < MAX_PrsDATA;i++) {
			C_GameData[i].InitData ();
			SetPrsDate (C_GameData[i].PrsDataName,C_GameData[i].PrsData);
		}
				
		BtnActController.AppButtonFlg = true;
	}
	
	/// <summary>
	/// セーブデータをすべて入力する(デバッグ用).
	/// </summary>	
	public void setAllPlayerPrefs()
	{
		Debug.Log ("setAllPlayerPrefs");
		
		for (int i = 0;i < MAX_PrsDATA;i++) {
			C_GameData[i].MaxData ();
			SetPrsDate (C_GameData[i].PrsDataName,C_GameData[i].PrsData);
		}
		
		BtnActController.AppButtonFlg = true;
		// Every flag is written as its full string before the top scene reloads.
		Application.LoadLevel ("SceneTop");
	}
}
