/*
 * Swaps the sprite on this object's UISprite at random, once every SwitchTime seconds. Start
 * collects the atlas sprite names, either all of them or only those starting with OneSpriteName,
 * and sorts them. Update advances a timer and picks a random name each time the interval passes.
 * It does nothing outside play mode, while paused, or with fewer than two names. Play and Pause
 * only toggle that flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 一定時間間隔で、アトラスに登録してある複数に画像に差し替える
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UISprite))]
public class RandomSpriteChange : MonoBehaviour
{
		#region global
		[SerializeField]
		float SwitchTime = 5f;
		[SerializeField]
		string OneSpriteName = string.Empty; // 指定の名前だけをリストから探す
		
		private float mDelta;
		private UISprite mSprite;
		private int mIndex;
		private bool mActive = true;
		private List<string> mSpriteNames = new List<string> ();
		#endregion

		void Start ()
		{
				RebuildSpriteList (); // 指定がなければアトラスのすべて
		}

		void Update ()
		{
				if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && SwitchTime > 0f) {
						mDelta += Time.deltaTime;
						float seconds = SwitchTime;
						if (mDelta > seconds) {
								// Subtracting instead of zeroing keeps the overshoot. With
								// SwitchTime 5 and mDelta 5.02, the next swap comes 4.98 s later.
								mDelta = seconds > 0f ? mDelta - seconds : 0f;
								if (mActive) {
										// The same name can be picked twice in a row, so a swap
										// may not change the visible sprite.
										mIndex = Random.Range (0, mSpriteNames.Count);
										if (mIndex >= mSpriteNames.Count) {
												Debug.LogError ("OverIndex=" + mIndex);
												return;
										}
										mSprite.spriteName = mSpriteNames [mIndex];
								}
						}
				}
		}

		/// <summary>
		/// Sprite内の画像を抜き出す
		/// </summary>
		void RebuildSpriteList ()
		{
				if (mSprite == null) {
						mSprite = GetComponent<UISprite> ();
				}
				mSpriteNames.Clear ();
				if (mSprite != null && mSprite.atlas != null) {
						List<UISpriteData> names = mSprite.atlas.spriteList;
						for (int i = 0, imax = names.Count; i < imax; ++i) {
								UISpriteData sd = names [i];
								// An empty OneSpriteName accepts every sprite. Otherwise this is a
								// prefix match, so "Face" also matches "Face10".
								if (string.IsNullOrEmpty (OneSpriteName) || sd.name.StartsWith (OneSpriteName)) {
										mSpriteNames.Add (sd.name);
								}
						}
						mSpriteNames.Sort ();
				}
		}

		/// <summary>
		/// Play
		/// </summary>
		public void Play ()
		{
				mActive = true;
		}

		/// <summary>
		/// Pause
		/// </summary>
		public void Pause ()
		{
				mActive = false;
		}
}
