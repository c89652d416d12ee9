/*
 * Turns a tap on a button into a delayed message to a target object. It plays the button's sound
 * and waits for the sound's length. It can then stop the BGM and fade to black before calling the
 * named method through SendMessage. Shared flags on BtnActController block further app and game
 * button handling once a tap is accepted.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider), typeof(UISprite))]

//ゲーム進行とは関係ないボタンが押されたときの通知クラス
public class AppButtonManager : MonoBehaviour
{
    //タッチした時に反応する対象のオブジェクト名
    public GameObject TargetObj;

    //リアクションする関数名
    public string functionName;
    //音
    public string PlaySound;
    //引数 int
    public int intArgument;
    //フェード
    public bool OnFadeOut = true;
    //タグで探した対象か
    private bool blTagTarget;


    void OnClick()
    {
        //処理制御フラグ　5回タッチ防止用エラー処理追加
        if (BtnActController.AppButtonFlg)
        {
            if (string.Empty == functionName)
            {
                return;
            }
            else
            {
                BtnActController.AppButtonFlg = false;
                BtnActController.GameButtonFlg = false;

                //親にあるアプリケーションマネジメントスクリプトを取得するためのタグ
                blTagTarget = (null == TargetObj);
                // When no target is set, the object tagged AppManager is looked up. blTagTarget
                // records this so the reference is cleared afterwards and looked up again on the
                // next tap.
                if (blTagTarget)
                {
                    TargetObj = GameObject.FindGameObjectWithTag("AppManager");
                }

                //リアクションする関数があるとき
                StartCoroutine("waitForBtnAction");
            }
        }
    }

    private IEnumerator waitForBtnAction()
    {
        //音の再生、それぞれの再生時間
        GC.C_AudioManager._Play(PlaySound);
        // The wait equals the clip length, or 0 when the sound is not loaded in the audio manager.
        float SoundWaitTime = GC.C_AudioManager._ReturnSoundLength(PlaySound);
        float EffectWaitTime = 0.8f;

        if (OnFadeOut)
        {
            // The forced stop reaches BGM slots even if they are excluded from batch control, and
            // it stops them at once rather than fading.
            GC.C_AudioManager._Stop(enumSoundType.BGM, true);
        }
        yield return new WaitForSeconds(SoundWaitTime);

        //フェードするとき
        if (OnFadeOut)
        {
            if (null != GameObject.FindGameObjectWithTag("EffectPanel"))
            {
                GameObject goTempObj = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
                    "Effect/Effect_Brack",
                    GameObject.FindGameObjectWithTag("EffectPanel").transform);
                MyLibrary.MyMethod._setTweenAlpha(ref goTempObj, EffectWaitTime,
                    0f, 1f);
                goTempObj = null;
            }
            yield return new WaitForSeconds(EffectWaitTime);
        }

        if (null != TargetObj)
        {
            // Only an argument of 1 or more is passed. A value of 0 or below sends the message
            // with no argument.
            if (1 <= intArgument)
            {
                TargetObj.SendMessage(functionName, intArgument);
            }
            else
            {
                TargetObj.SendMessage(functionName);
            }
            if (blTagTarget)
            {
                TargetObj = null;
            }
        }
    }
}
