/*
 * Handlers that play a sound effect, set a character's facial expression from a digit string, or
 * switch the standing pose on every second call. Each one forwards to a shared singleton or the
 * global audio manager. Apart from its call counter, it holds no state of its own.
 */
using UnityEngine;

public class AnimeEven : MonoBehaviour
{
    
    private int intCount;
    //=================================================================
    //=================================================================

    public void PlaySE(string SE_Name)
    {
        // Sound is played only while the application is running, not in edit mode.
        if (Application.isPlaying)
        {
            GC.C_AudioManager._Play(SE_Name);
        }            
    }

    //表情切り替え2014_09_05 心を追加
    public void ChangeFace(string Index_Type)
    {
        int Index_MainEye;
		int Index_Mouth;
		int Index_Eyebrow;
		bool View_CheekFlg;

        // The string must hold at least three digit characters: "123" gives eye 1, mouth 2 and
        // eyebrow 3. A shorter string throws when it is indexed.
        Index_MainEye = ChangeString_PushInt(Index_Type, 0);  // 目
        Index_Mouth = ChangeString_PushInt(Index_Type, 1);  // 口
        Index_Eyebrow = ChangeString_PushInt(Index_Type, 2);    // 眉
        if(ChangeString_PushInt(Index_Type, 0) == 1)
        {
            View_CheekFlg = true;   //心
        }else
        {
            View_CheekFlg = false;

        }
        CharaFaceChange.Instance.SwitchFace(Index_MainEye,
            Index_Mouth,
            Index_Eyebrow,
			View_CheekFlg);
    }
    //最初のフレームに目パッチリ
    public void ChangeAnimation()
    {
        // The counter lets only every second call act, and it resets whether or not GamePlayFlg
        // allows the pose change.
        intCount++;
        if(intCount >= 2)
        {
        	intCount = 0;
        	if(GameManager.GamePlayFlg){
                CharaManager.Instance.ChangeCharaStandinPlaying(0);
        	}

        }
    }
    //===================================================
    private int ChangeString_PushInt(string StChangeString, int index)
    {
        // Only a single character is read, so each result is 0 to 9. Any other character logs and
        // falls back to 0.
        switch (StChangeString[index])
        {
            case '0':
                {
                    return 0;
                }
            case '1':
                {
                    return 1;
                }
            case '2':
                {
                    return 2;
                }
            case '3':
                {
                    return 3;
                }
            case '4':
                {
                    return 4;
                }
            case '5':
                {
                    return 5;
                }
            case '6':
                {
                    return 6;
                }
            case '7':
                {
                    return 7;
                }
            case '8':
                {
                    return 8;
                }
            case '9':
                {
                    return 9;
                }                 
        }
        //意図しない値が渡ってきた時用
        Debug.Log(">>>>NotIndex");
        return 0;
    }
}
