/*
 * Drives a blinking eye on one UISprite. C_Eye holds one frame list per expression, and frame 0 is
 * the open eye. SwitchFace selects an expression and, if that expression has more than one frame,
 * restarts the MabatakiAnime coroutine. The coroutine waits, plays the closing frames twice,
 * rests, then clears m_MainEyeAwakeFlg and calls SwitchFace again, so the blink repeats until the
 * expression changes or the object is destroyed. Start shows expression 0. Because mIndex_MainEye
 * also starts at 0, that first call relies on the cleared flag to begin blinking.
 */
using UnityEngine;
using System.Collections;

public class FaceAnime : MonoBehaviour
{
		#region singleton

		private static FaceAnime myInstance;

		public static FaceAnime Instance {
				get {
						if (null == myInstance) {
								myInstance = GameObject.FindObjectOfType (typeof(FaceAnime)) as FaceAnime;
						}
						return myInstance;
				}
		}
	
		#endregion

		[System.Serializable]
		private class ClassFaceName
		{
				public string[] stEye_SpriteName; // 表情名称
		}
		[SerializeField]
		UISprite uisEye; // 顔のパーツ
		[SerializeField]
		ClassFaceName[] C_Eye;	
	
		private int mIndex_MainEye;
		private bool m_MainEyeAwakeFlg = false;

		void OnDestroy ()
		{
				StopCoroutine ("MabatakiAnime");
		}

		private void Start ()
		{
				SwitchFace (0);
		}

		/// <summary>
		/// SpriteChenge_Eye.
		/// </summary>
		private void SwitchSprite_Eye (int MainNo, int SubNo)
		{
				if (null != uisEye) {
						uisEye.spriteName = C_Eye [MainNo].stEye_SpriteName [SubNo];
				}
		}

		/// <summary>
		/// MabatakiAnime.
		/// </summary>
		/// <returns>The animation.</returns>
		IEnumerator MabatakiAnime ()
		{
				// Random.Range with int arguments excludes the upper bound, so this is always 1
				// second. The later Range(2, 4) gives 2 or 3 seconds.
				int OpenWaitTime = Random.Range (1, 2);
				float WaitTime = 0.08f;
				int IndexLength = C_Eye [mIndex_MainEye].stEye_SpriteName.Length;
		
				SwitchSprite_Eye (mIndex_MainEye, 0);
				yield return new WaitForSeconds (OpenWaitTime);
		
				// Shows frames 1 to Length-1 for 0.08 s each. Frame 0 is skipped here because it
				// was just shown as the open pose.
				for (int i = 1; i < IndexLength; i++) {
						SwitchSprite_Eye (mIndex_MainEye, i);
						yield return new WaitForSeconds (WaitTime); 
				}
		
				SwitchSprite_Eye (mIndex_MainEye, 0);
				yield return new WaitForSeconds (WaitTime + 0.05f); 
		
				for (int i = 1; i < IndexLength; i++) {
						SwitchSprite_Eye (mIndex_MainEye, i);
						yield return new WaitForSeconds (WaitTime); 
				}
				SwitchSprite_Eye (mIndex_MainEye, 0);
		
				OpenWaitTime = Random.Range (2, 4);
				yield return new WaitForSeconds (OpenWaitTime);
				// Clearing the flag lets the SwitchFace call below pass its check and start a
				// fresh blink cycle on the same expression.
				m_MainEyeAwakeFlg = false;
				SwitchFace (mIndex_MainEye);
		}

		public void SwitchFace (int Index_Eyelid)
		{
				int Old_Eye = mIndex_MainEye;
				mIndex_MainEye = Index_Eyelid;
				// A new cycle starts when play mode is running and no cycle is active, or when the
				// expression index changed. Otherwise, only the open frame is shown again, and a
				// running blink keeps going.
				if ((Application.isPlaying && !m_MainEyeAwakeFlg) || Old_Eye != mIndex_MainEye) {
						m_MainEyeAwakeFlg = true;
						if (1 < C_Eye [mIndex_MainEye].stEye_SpriteName.Length) {
								StopCoroutine ("MabatakiAnime");
								StartCoroutine ("MabatakiAnime");
						} else {
								StopCoroutine ("MabatakiAnime");
								SwitchSprite_Eye (mIndex_MainEye, 0);
						}
				} else {
						SwitchSprite_Eye (mIndex_MainEye, 0);
				}
		}
}
