/*
 * Builds a smaller version of the gallery list from the same saved "Gallery" string, with entries
 * spaced 110 units apart. Open entries ('1') get their 1-based index as the button argument. They
 * also get a "ResultList_" sprite set on the entry's own UISprite rather than on a child. Closed
 * entries get neither. It has no Awake step, so it leaves the scene-move flag alone, but it still
 * enables buttons when it finishes.
 */
using UnityEngine;

public class GalleryCintroller_Mini : MonoBehaviour
{
	public GameObject ParentObj_1; // 親保存1.
	
	private void Start(){
		SetObject();
	}
	
	private void OnDestroy(){
		iTween.Stop(); // iTween停止.
		Resources.UnloadUnusedAssets();
	}
	
	private void SetObject(){
		
		int iObjectY = -110;
		
		// セーブデータの情報.
		string strGalleryData = GameDataManager.Instance._ReturnGameData("Gallery");
		Debug.Log ("strGalleryData" + strGalleryData);
				
		GameObject OpenObj = Resources.Load ("Gallery/GalleryOPEN") as GameObject;
		GameObject CloseObj = Resources.Load ("Gallery/GalleryCLOSE") as GameObject;
		
		string strDATA = string.Empty;
		
		for (int i = 1; i <= strGalleryData.Length; i++) {
			
			GameObject Temp;
			
			if(strGalleryData[i-1] == '1') {
				Temp = MyLibrary.MyMethod._ObjectInstanceStartRetrun(OpenObj,ParentObj_1.transform,Vector3.one,
				new Vector3(0,iObjectY*(i-1),0));
				
				Temp.GetComponent<AppButtonManager>().intArgument = i;
				
				// Positions 1 to 5 map to letters A to E. Position 6 and every later position all
				// map to F, so a seventh open entry would also show "ResultList_F".
				if (i == 1) {
					strDATA = "A";
				} else if(i == 2) {
					strDATA = "B";
				} else if(i == 3) {
					strDATA = "C";
				} else if(i == 4) {
					strDATA = "D";
				} else if(i == 5) {
					strDATA = "E";
				} else {
					strDATA = "F";
				}
				Temp.GetComponent<UISprite>().spriteName = "ResultList_" + strDATA;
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
