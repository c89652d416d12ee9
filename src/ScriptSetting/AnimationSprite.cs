/*
 * Steps a UISprite through a row of sprite names, holding each one for its own time, and replays
 * the row while LoopFlg is true. Rows are parallel entries across uisObj, sSpriteName and
 * fSpriteTime. The overload that takes an index picks a row, and the one without arguments replays
 * the current row.
 */
using UnityEngine;
using System.Collections;

public class AnimationSprite : MonoBehaviour {
    //これはInspector上から名前をセットすることで、どのアニメーションを再生するのか
    //認識させるために使うものです。
    [HideInInspector]
    public  string[]        sAnimeName;
    [HideInInspector]
    public  UISprite[]      uisObj;
    [HideInInspector]
    public  int[]           iSpriteAnimeIndexCount;
    [HideInInspector]
    public  string[][]      sSpriteName;
    [HideInInspector]
    public  float[][]       fSpriteTime;
    private int             ArrayIndex;


    private bool            LoopFlg = true;

	void Awake () {
	}

	private void Start () {
        SpriteAnime_Start(1);
	}

    /// <summary>
    /// Frame i shows sSpriteName[ArrayIndex][i] for fSpriteTime[ArrayIndex][i] seconds; a null
    /// sprite skips only the name change, so the timing is unchanged.
    /// </summary>
    private IEnumerator SpriteAnime() {
        for (int i = 0; i < sSpriteName[ArrayIndex].Length; i++) {
            if (null != uisObj[ArrayIndex]){
                uisObj[ArrayIndex].spriteName = sSpriteName[ArrayIndex][i];
            }
            yield return new WaitForSeconds(fSpriteTime[ArrayIndex][i]);
        }

        if(LoopFlg)SpriteAnime_Start();
    }

    private void SpriteAnime_Start(int mArrayIndex){
        // The row is 1 minus the argument: Start passes 1, which gives row 0, and passing 0 would
        // give row 1.
        ArrayIndex = 1 - mArrayIndex;
        // Stopping by name first keeps only one SpriteAnime running, because string-based
        // StopCoroutine affects only coroutines started by the same string.
        StopCoroutine("SpriteAnime");
        StartCoroutine("SpriteAnime");
    }

    private void SpriteAnime_Start(){
        StopCoroutine("SpriteAnime");
        StartCoroutine("SpriteAnime");
    }

}
