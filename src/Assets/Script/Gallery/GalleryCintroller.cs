/*
 * Lays out the gallery list from the saved "Gallery" string. Each character becomes one entry: an
 * open prefab for '1' or a closed prefab otherwise, stacked 95 units apart under ParentObj_1.
 * Awake clears the scene-move flag and calls GameManager.Brack_IN before Start builds the list,
 * and button input is switched on only after every entry exists.
 */
using UnityEngine;

public class GalleryCintroller : MonoBehaviour
{
	public GameObject ParentObj_1; // 親保存1.
	
	private void Awake(){
		GameDataManager.Instance._SceneMoveFlg = false;
		GameManager.Brack_IN();
	}
	
	
	private void Start(){
		SetObject();
	}
	
	private void OnDestroy(){
		iTween.Stop(); // iTween停止.
		Resources.UnloadUnusedAssets();
	}
	
	private void SetObject(){
		
		int iObjectY = -95;
		
		// セーブデータの情報.
		string strGalleryData = GameDataManager.Instance._ReturnGameData("Gallery");
		Debug.Log ("strGalleryData" + strGalleryData);
				
		GameObject OpenObj = Resources.Load ("Gallery/GalleryOPEN") as GameObject;
		GameObject CloseObj = Resources.Load ("Gallery/GalleryCLOSE") as GameObject;
		
		for (int i = 1; i <= strGalleryData.Length; i++) {
			
			GameObject Temp;
			
			// Entry i reads character i-1. For "101", entries 1 and 3 are open at y 0 and -190,
			// and entry 2 is closed at y -95.
			if(strGalleryData[i-1] == '1') {
				Temp = MyLibrary.MyMethod._ObjectInstanceStartRetrun(OpenObj,ParentObj_1.transform,Vector3.one,
				new Vector3(0,iObjectY*(i-1),0));
					
				Temp.GetComponent<AppButtonManager>().intArgument = i;
				// The open sprite is chosen by the 1-based position, so position 3 shows
				// "GalleryButton3".
				Temp.transform.FindChild("img").GetComponent<UISprite>().spriteName = "GalleryButton" + i.ToString("0");
			}
			else {
				Temp = MyLibrary.MyMethod._ObjectInstanceStartRetrun(CloseObj,ParentObj_1.transform,Vector3.one,
				new Vector3(0,iObjectY*(i-1),0));
			}
			
		}
		
		OpenObj = null;
		CloseObj = null;
		
		BtnActController.AppButtonFlg = true;
	}
	
}
