/*
 * Drives a character's face sprites: mouth, eyebrow and cheek are set directly, while the eye runs
 * an endless blink loop. SwitchFace stores the requested indices and, when the eye set has more
 * than one frame, starts the MabatakiAnime coroutine. After a double blink and a pause, the
 * coroutine clears its running flag and calls SwitchFace again with the stored indices, which
 * starts the next cycle. Other scripts reach the component through the lazily found Instance
 * property. Indices are not range-checked, so a value outside the serialized name arrays throws.
 */
using UnityEngine;
using System.Collections;

public class CharaFaceChange : MonoBehaviour
{
    /*
     * 2014_09_08
     * CharaFaceChengeFuncから機能追加の上、独立クラス作成
     * 括弧書
     * 自動目パチ、表情切り替えを行う
     */

    /*--------------------------------------------------
     * Eye受信モデルクラス
     */
    [System.Serializable]
    class ClassFaceName
    {
        //表示する目画像名：0=通常開き, 1=半開き, 2=VerySmall, 3=VersySmall
        public string[] stEye_SpriteName;
    }

    /*
     * 宣言
     */
    //プロパティ
    private static CharaFaceChange myInstance;

    //->ここシリアライズ目  2014 06 22 表情切り替え
    [SerializeField]
    private UISprite uisEye;
    /// <summary>
    /// Each entry is one eye set. Element 0 is the open frame shown at rest, and the later elements
    /// are played in order as the closing frames of a blink.
    /// </summary>
    [SerializeField]
    //目名前群
    private ClassFaceName[] C_Eye;

    //->ここシリアライズ目  2014 06 22 表情切り替え
    [SerializeField]
    private UISprite uisMouth;
    //口名前群
    [SerializeField]
    private string[] stMouth_SpriteName;

    //->ここシリアライズ目  2014 06 22 表情切り替え
    [SerializeField]
    private UISprite uisEyebrow;
    //眉名前群
    [SerializeField]
    private string[] stEyebrow_SpriteName;

    //->ここシリアライズ目  2014 06 22 表情切り替え
    //ほっぺライングループ
    [SerializeField]
    private GameObject goCheek;

    //メインアイインデックス
    private int mIndex_MainEye;
    //メインアイアウェイクフラグ
    private bool m_MainEyeAwakeFlg;

    //口インデックス
    private int mIndex_Mouth;
    //眉インデックス
    private int mIndex_Eyebrow;
    //ほっぺフラグ
    private bool mView_CheekFlg;
    //=================================================================
    //=================================================================
    //--------------------------------------------
    public static CharaFaceChange Instance
    {
        get
        {
            // The first access searches the scene and caches the result. If no such component
            // exists, the field stays null and the search repeats on every access.
            if (myInstance == null)
            {
                myInstance =
                    FindObjectOfType(typeof(CharaFaceChange)) as CharaFaceChange;
            }
            return myInstance;
        }
    }

    void OnDestroy()
    {
    }
    //=================================================================
    //=================================================================
    private void SwitchSprite_Eye(int MainNo, int SubNo)
    {
        if (null != uisEye)
        {
            uisEye.spriteName = C_Eye[MainNo].stEye_SpriteName[SubNo];
        }
    }

    private void SwitchSprite_Mouth(int No)
    {
        if (null != uisMouth)
        {
            uisMouth.spriteName = stMouth_SpriteName[No];
        }
    }

    private void SwitchSprite_Eyebrow(int No)
    {
        if (null != uisEyebrow)
        {
            uisEyebrow.spriteName = stEyebrow_SpriteName[No];
        }
    }

    private void SwitchView_Cheek(bool ViewFlg)
    {
        if (null != goCheek)
        {
            goCheek.SetActive(ViewFlg);
        }
    }
    //-------------------------------
    //Coroutine
    //-------------------------------
    //メインアイグループ動き制御
    private IEnumerator MabatakiAnime()
    {
        // With integer arguments Random.Range excludes the maximum, so this wait is always 1
        // second, and the later Range(2, 4) gives 2 or 3 seconds.
        int OpenWaitTime = Random.Range(1, 2);
        float WaitTime = 0.08f;
        int IndexLength = C_Eye[mIndex_MainEye].stEye_SpriteName.Length;

        SwitchSprite_Eye(mIndex_MainEye, 0);
        yield return new WaitForSeconds(OpenWaitTime);

        for (int i = 1; i < IndexLength; i++)
        {
            SwitchSprite_Eye(mIndex_MainEye, i);
            yield return new WaitForSeconds(WaitTime);
        }
        SwitchSprite_Eye(mIndex_MainEye, 0);
        yield return new WaitForSeconds(WaitTime + 0.05f);

        for (int i = 1; i < IndexLength; i++)
        {
            SwitchSprite_Eye(mIndex_MainEye, i);
            yield return new WaitForSeconds(WaitTime);
        }
        SwitchSprite_Eye(mIndex_MainEye, 0);
        OpenWaitTime = Random.Range(2, 4);
        yield return new WaitForSeconds(OpenWaitTime);

        m_MainEyeAwakeFlg = false;
        // Clearing the flag first lets this SwitchFace call pass the restart check, which begins
        // the next blink cycle.
        SwitchFace(mIndex_MainEye,
                    mIndex_Mouth,
                    mIndex_Eyebrow,
                    mView_CheekFlg);
    }
    /*
     * 子器官切り替え
     * 目：1＝目開き・2＝目閉じ・3＝vertsmall・4＝ver:smallsin
     * 表情切り替え
     * 目：0＝真顔　左右→顰平日下デフォ
     *其のイベント
     * 怨念          5 6 7
     * ジト目        8
     * うるうる      10 11
     * ガン開き  12 13 14
     * 笑い          15 16 17
     * 真顔ジト眉    18
     * 真顔うるうる  19 20
     * 通常目愛嬌    21 22
     * シンプルたれ目＠おしり 23
     * 不安          24 25
     * 怨念細目          26
     * 心           27 28
     * 口：0＝閉・1＝通常大・2＝嬉・3＝怨念左・4＝怨念右・5＝憂V・6＝憂逆V・
     * 眉：0＝通常八字・1＝怒り・2＝怨念左・3＝怨念右・4＝凛・5＝不安・6＝困・
     * 子器官は一番左が0
     * 表情切り替えは一番左が番号に対応する
     * bool：checkが入ってたら頬赤く表示
     */

    public void SwitchFace(        int Index_Eyelid,
                                                int Index_Mouth,
                                                int Index_Eyebrow,
                                                bool View_CheekFlg = false)
    {
        // The previous eye index is kept so that a change of eye set can restart the blink even
        // while one is running.
        int TempIndex_Eyelid = mIndex_MainEye;
        mIndex_MainEye = Index_Eyelid;
        mIndex_Mouth = Index_Mouth;
        mIndex_Eyebrow = Index_Eyebrow;
        mView_CheekFlg = View_CheekFlg;

        //各セット
        SwitchSprite_Mouth(mIndex_Mouth);
        SwitchSprite_Eyebrow(mIndex_Eyebrow);
        SwitchView_Cheek(mView_CheekFlg);

        //目切り替えコルーチン
        if (Application.isPlaying
            && !m_MainEyeAwakeFlg  //再起動防止
            || TempIndex_Eyelid != mIndex_MainEye) //同一防止
        {
            m_MainEyeAwakeFlg = true;
            // A single-frame eye set cannot blink, so any running blink is stopped and the frame
            // is shown still. The flag stays set, so later calls with the same set keep taking the
            // else branch.
            if (1 < C_Eye[mIndex_MainEye].stEye_SpriteName.Length)
            {
                StopCoroutine("MabatakiAnime");
                StartCoroutine("MabatakiAnime");
            }
            else
            {
                StopCoroutine("MabatakiAnime");
                SwitchSprite_Eye(mIndex_MainEye, 0);
            }
        }
        else
        {
            SwitchSprite_Eye(mIndex_MainEye, 0);
        }
    }
}
