/*
 * Plays a rewarded video through APUnityPlugin on request. A tap spawns a backdrop and, if no ad
 * is ready, starts the SDK's init, prepare and trigger-load callback chain. A coroutine then waits
 * up to three seconds for readiness before asking the SDK to play. The callbacks reach the
 * coroutine only through the isSuccess flag, and bl_IEnumeratorControl ignores further taps until
 * the coroutine ends. A completed play notifies classCallBack, and removing the backdrop
 * re-enables the pause-time buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdsManagerVideo : MonoBehaviour
{
    //シーンの中にあるゲームオブジェクトを返してあげる。座標とか取得したい場合はこれ
    private static AdsManagerVideo myInstance;
    /// <summary>
    /// Returns the reference set in Awake, or searches the scene if it is read before any Awake has
    /// run; the last AdsManagerVideo to wake replaces the reference.
    /// </summary>
    public static AdsManagerVideo Instance { 
        get { 
            if (myInstance == null) {
                myInstance = FindObjectOfType(typeof(AdsManagerVideo)) as AdsManagerVideo;
            }
            return myInstance; 
        } 
    }

    //プロモーションＩＤ「Android、iOS」
    public string AppliId_Android;
    public string AppliId_iOS;
    //トリガーキー「Android、iOS」
    public string TriggerKey_Android;
    public string TriggerKey_iOS;
    //シークレットキー「Android、iOS」
    public string SecretKey_Android;
    public string SecretKey_iOS;

    //広告ＩＤを使いやすく変数にセット
    [System.Serializable]
    public enum enumAdName
    {
        AppliPromotion
    }
    public enumAdName AdName;

    private string objectName;

    public CallBack classCallBack;

    //ゲーム停止中に表示する背景
    public GameObject go_BackWallimage;
    private GameObject go_TempBackWallimage;

    //広告の準備ができているかどうか
    private bool isSuccess = false;

    //失敗した場合に取得できるメッセージを入れる
    private string errorMsg = string.Empty;

    private string creativeId = string.Empty;

    private string triggerKey = string.Empty;

    //HieraRchyで走らせるタグ
    private string st_InstFindObjWithTag = "EffectPanel";

    private bool bl_IEnumeratorControl = false;


    //オブジェクトが削除される前に実行されるメソッド
    void OnDestroy(){
        // The string form of StopCoroutine is needed to stop a coroutine that was started by name,
        // as VideoStart is.
        StopCoroutine("VideoStart");
        BackWallimageDestroy();
    }

    //起動時
    void Awake()
    {
        myInstance = this;
    }

    //ＯＢタップ
    public void ctrlShowVideo(){
        // The guard stays true until VideoStart finishes, so taps made during the wait are
        // ignored.
        if(bl_IEnumeratorControl == false){
            bl_IEnumeratorControl = true;

            BackWallimageDestroy();
            // An ad already made ready by an earlier tap is reused; otherwise every field is
            // cleared and the SDK chain starts anew.
            if(isSuccess == false){
                Init_VideoData();
                initVideoAd();
            }
            // An active object tagged EffectPanel must exist, because the backdrop is parented
            // under its transform.
            go_TempBackWallimage = MyLibrary.MyMethod._ObjectInstanceStartRetrun(go_BackWallimage, GameObject.FindGameObjectWithTag(st_InstFindObjWithTag).transform);
            StartCoroutine("VideoStart");
        }
    }
    //ＯＢ広告背景削除
    void BackWallimageDestroy(){
        // The button flags are re-enabled only when a backdrop actually existed.
        if(go_TempBackWallimage == null){
        }else{
            Destroy(go_TempBackWallimage);
            go_TempBackWallimage = null;
            //ポーズ中ボタン押下可能
            BtnActController.AppButtonFlg = true;
            BtnActController.GameButtonFlg = true;
        }
    }


    //動画準備とトリガー取得
    private IEnumerator VideoStart(){

        // Six checks 0.5 s apart give the ad at most 3 s to become ready; for example, readiness
        // reached at 1.2 s is seen at the 1.5 s check.
        float temp_fTime = 0.5f;
        for(int i=0; i<6; i++){
            yield return new WaitForSeconds(temp_fTime);
            if(isSuccess == true){
                break;
            }
        }

        // This runs whether or not readiness arrived, because showVideoAd handles the not-ready
        // case itself.
        showVideoAd();
        bl_IEnumeratorControl = false;

    }

    //各変数初期化
    private void Init_VideoData(){
        isSuccess = false;
        errorMsg = string.Empty;
        objectName = string.Empty;
        creativeId = string.Empty;
        triggerKey = string.Empty;
    }

    //動画の情報を初期化
    private void initVideoAd()
    {
        switch (AdName)
        {
            case enumAdName.AppliPromotion:

                //ＩＤとアプリーを紐づける
                APUnityPluginSetting temp_sApiSett = new APUnityPluginSetting();
                temp_sApiSett.setParam(APUnityPluginSetting.AndroidVideoAdAppKey, this.AppliId_Android);
                temp_sApiSett.setParam(APUnityPluginSetting.callbackInitVideoAdObject, this.objectName);
                // Success continues to APInitVideoAdSuccess; failure only records errorMsg and
                // leaves isSuccess false, so VideoStart waits out its full time.
                APUnityPlugin.InitVideoAdd(temp_sApiSett, APInitVideoAdSuccess, APInitVideoAdFailure);

                break;

            default:

                break;
        }
    }
    //動画情報取得成功
    private void APInitVideoAdSuccess()
    {
        //広告の配信を受けられるかどうか
        APUnityPluginSetting temp_sPluginSetting = new APUnityPluginSetting();
        temp_sPluginSetting.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject, this.objectName);
        APUnityPlugin.PrepareAdDelegate(temp_sPluginSetting, APPrepareAdSuccess, APPrepareAdFailure);
    }
    //動画情報取得失敗
    private void APInitVideoAdFailure(string error)
    {
        errorMsg = error;
    }

    //広告の配信を受けられるかどうか成功
    private void APPrepareAdSuccess()
    {
        //トリガーの発火を実行
        APUnityPluginSetting temp_sPluginSetting = new APUnityPluginSetting();
        temp_sPluginSetting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, this.TriggerKey_Android);
        temp_sPluginSetting.setParam(APUnityPluginSetting.callbackLoadTriggerObject, this.name);
        // isSuccess turns true right after LoadTrigger is requested; triggerKey and creativeId are
        // filled later by APLoadTriggerSuccess when the SDK answers.
        APUnityPlugin.LoadTrigger(temp_sPluginSetting, APLoadTriggerSuccess, APLoadTriggerFailure);

        //全て成功
        this.isSuccess = true;
    }
    //広告の配信を受けられるかどうか失敗
    private void APPrepareAdFailure(string error)
    {
        errorMsg = error;
    }

    //トリガーの発火を実行成功
    private void APLoadTriggerSuccess(string responseText)
    {
        // Stores the trigger key and creative ID parsed from the response; showVideoAd sends
        // creativeId with the play request.
        Dictionary<string, string> dict = APUnityPlugin.parseObjectToDictionary(responseText);
        triggerKey = APUnityPlugin.getTriggerKey(dict);
        creativeId = APUnityPlugin.getCreativeId(dict);
    }
    //トリガーの発火を実行失敗
    private void APLoadTriggerFailure(string error)
    {
        Debug.Log("Fail LoadTriggerCallback On Unity. msg => " + error);
    }

    //広告の再生成功
    private void showVideoAd()
    {
        // If the ad is not ready after the wait, the backdrop is removed and all fields are reset,
        // so the next tap restarts the SDK chain.
        if (!isSuccess)
        {
            BackWallimageDestroy();
            this.Init_VideoData();
            return;
        }

        // Clearing readiness means each prepared ad is shown once, and the next tap runs the whole
        // chain again.
        isSuccess = false;

        //動画が見れるかどうか
        switch (AdName)
        {
            case enumAdName.AppliPromotion:

                // 設定
                Screen.orientation = ScreenOrientation.AutoRotation;

                APUnityPluginSetting temp_sPluginSetting = new APUnityPluginSetting();
                // A new registered user ID is generated for every play by passing 15 to the SDK
                // helper.
                string temp_sRegisteredUserId = APUnityPlugin.CreateRegisteredUserId(15);
                temp_sPluginSetting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, this.TriggerKey_Android);
                temp_sPluginSetting.setParam(APUnityPluginSetting.AndroidVideoAdCreativeId, this.creativeId);
                temp_sPluginSetting.setParam(APUnityPluginSetting.AndroidVideoAdUserId, temp_sRegisteredUserId);
                temp_sPluginSetting.setParam(APUnityPluginSetting.AndroidVideoAdSecretKey, this.SecretKey_Android);
                temp_sPluginSetting.setParam(APUnityPluginSetting.callbackOnTriggerClickObject, this.name);
                temp_sPluginSetting.setParam(APUnityPluginSetting.isReceiveEndcardEventNotification, true);
                // Results arrive through the four callbacks, and only a successful play notifies
                // classCallBack.
                APUnityPlugin.OnTriggerClick(temp_sPluginSetting, APVideoAdPlaySuccess, APVideoAdPlayFailure, APVideoAdEndcardClose, APVideoAdEndcardFailure);

                break;

            default:

                break;
        }

        // The backdrop is removed as soon as the play request is made, without waiting for any
        // callback.
        BackWallimageDestroy();

    }
    //動画成功
    void APVideoAdPlaySuccess(string responseText)
    {
        // classCallBack must be assigned, or a successful play throws here.
        classCallBack.callBack();
    }
    //動画失敗
    void APVideoAdPlayFailure(string error)
    {
        Debug.Log("Fail VideoAdPlayFailure On Unity. msg => " + error);
    }
    //動画終了
    void APVideoAdEndcardClose(){
    }
    //動画途中終了
    void APVideoAdEndcardFailure(string error){
    }
}
