/*
 * Keeps one AppMainManager alive across scene loads. Awake claims the static instance, marks its
 * object DontDestroyOnLoad and enables both BtnActController flags, while any later copy destroys
 * itself. Instance falls back to FindObjectOfType when nothing has registered yet.
 */
using UnityEngine;

public class AppMainManager : MonoBehaviour {

	
	#region singleton
	
	private static AppMainManager myInstance;
	
	public static AppMainManager Instance
	{
		get {
			if (null == myInstance) {
				myInstance = GameObject.FindObjectOfType (typeof(AppMainManager)) as AppMainManager;
			}
			return myInstance;
		}
	}
	
	#endregion
	
	public void Awake(){
		
		if (null == myInstance) {
			myInstance = this;
			DontDestroyOnLoad (this.gameObject);
			BtnActController.AppButtonFlg = true;
			BtnActController.GameButtonFlg = true;
						
		}
		else
		{
			Destroy(this.gameObject);
		}	
	}
	
	void OnGUI() {
		GUI.TextField(new Rect(0,0,1,0),"");
	}
	
	// 各シーンのガイダンスを起動させる.
	private void InstanceGuidance(int GuidanceType)
	{
		 // ガイダンス中は押せないようにする.
		BtnActController.AppButtonFlg = false;
		
		switch (GuidanceType) {		
			case 1: // 9ピースアニメ用.
				AdsManager.instance.ctrlShowWall(2);
				// Type 1 spawns no guidance, so the buttons are turned back on at once. Types 2
				// and 3 leave AppButtonFlg false and put a guidance prefab under MainPanel's
				// _SettingObject child.
				BtnActController.AppButtonFlg = true;
				BtnActController.GameButtonFlg = true;
				break;
			
			case 2: // ギャラリー画面用.
				MyLibrary.MyMethod._ObjectInstanceStart("Guidance/Guidance_Gyallery",GameObject.FindWithTag("MainPanel").transform.FindChild("_SettingObject"),Vector3.one,new Vector3(0,-55,0));
			break;
			
			case 3: // スタッフロール用.
				MyLibrary.MyMethod._ObjectInstanceStart("Guidance/Guidance_Staff",GameObject.FindWithTag("MainPanel").transform.FindChild("_SettingObject"),Vector3.one,new Vector3(0,-55,0));
			break;
		
		}
	}
	
}
