/*
 * Cycles a UISprite through a list of sprite names in Update, treating each fSpriteTime entry as a
 * rate, so that frame lasts 1/fSpriteTime seconds. StartFlg gates the animation. Start sets it,
 * SpriteAnime_Stop clears it, and the end of a pass clears it when LoopFlg is false.
 */
using UnityEngine;
using System.Collections;

public class AnimationSpriteMini : MonoBehaviour
{
    [SerializeField]
    private UISprite uisObj;
    [SerializeField]
    private string[] sSpriteName;
    [SerializeField]
    private float[] fSpriteTime;
    private float mDelta;

    [SerializeField]
    private bool StartFlg = true;
    [SerializeField]
    private bool LoopFlg = true;
    private int AnIndex;

    //=================================================================================
    //
    // Mono_System
    //
    //=================================================================================
    void Awake()
    {
    }
	// Use this for initialization
	void Start () {
        SpriteAnime_Start();
	}
	
	// Update is called once per frame
	protected virtual void Update ()
    {
        // Needs at least two names. fSpriteTime must be at least as long as sSpriteName because it
        // is indexed by AnIndex. A rate of zero or below halts the animation on that frame.
        if (StartFlg
            && 1 < sSpriteName.Length
            && Application.isPlaying
            && 0 < fSpriteTime[AnIndex])
        {
            mDelta += RealTime.deltaTime;
            float fInterval = 1f / fSpriteTime[AnIndex];
            if (fInterval < mDelta)
            {
                // Subtracting the interval keeps the leftover time. With a rate of 10 the interval
                // is 0.1, so an accumulated delta of 0.13 advances one frame and carries 0.03 into
                // the next.
                mDelta = (0f < fInterval) ? mDelta - fInterval : 0f;
                if ((++AnIndex) >= sSpriteName.Length)
                {
                    AnIndex = 0;
                    // Without looping, the flag drops here, so the sprite stays on the last frame
                    // while AnIndex is already back at 0.
                    StartFlg = LoopFlg;
                }
                if (StartFlg
                    && null != uisObj)
                {
                    uisObj.spriteName = sSpriteName[AnIndex];
                }
            }
        }
	}

    private IEnumerator SpriteAnime()
    {
        for (int X = 0; X < sSpriteName.Length; X++)
        {
            if (null != uisObj)
            {
                uisObj.spriteName = sSpriteName[X];
            }
            yield return new WaitForSeconds(fSpriteTime[X]);
        }
        if (LoopFlg)
        {
            SpriteAnime_Start();
        }
    }

    public void SpriteAnime_Stop()
    {
        StartFlg = false;
    }
    private void SpriteAnime_Start()
    {
        StartFlg = true; 
    }
}
