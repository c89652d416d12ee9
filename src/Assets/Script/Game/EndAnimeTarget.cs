/*
 * Relays an animation's end: EndEvent sends a message name to a target, which defaults in Awake to
 * the MainPanel-tagged object, then may destroy its own object.
 */
using UnityEngine;

public class EndAnimeTarget : MonoBehaviour {

	public GameObject TargetObj; // イベント発生対象.
	public string stEndEvent; // オブジェクト判定用の文字
	public bool blDestroyFlg = true; // このオブジェクトが消えるか
	
	void Awake() {
		if (null == TargetObj) {
			TargetObj = GameObject.FindGameObjectWithTag("MainPanel");
		}
	}

	public void EndEvent() {
		
		if (stEndEvent.Length != 0) {	// メッセージがセットしてあれば送信.
			TargetObj.SendMessage(stEndEvent);
		}
		
		if (blDestroyFlg) {
			Destroy(this.gameObject);
		}
	}
	
	/// <summary>
	/// Sends the message name passed in, in place of stEndEvent, and does not check for an empty
	/// name.
	/// </summary>
	public void EndEvent_SetString(string EndEvent) {
		
		TargetObj.SendMessage(EndEvent);
		
		if (blDestroyFlg) {
			Destroy(this.gameObject);
		}		
	}
}
