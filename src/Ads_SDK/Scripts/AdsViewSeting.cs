/*
 * Sets ad icon and banner visibility when the first instance starts, and again after each later
 * scene load.
 */
using UnityEngine;

public class AdsViewSeting : MonoBehaviour {
    private static bool AdsInitFlg = false;

    void Start () {
        adsView();
        AdsInitFlg = true;
    }

    /// <summary>
    /// The static flag is shared by all instances, so this refresh runs only after some instance's
    /// Start has run.
    /// </summary>
    void OnLevelWasLoaded () {
        if(AdsInitFlg) adsView();
    }

    //ADS表示
    private void adsView(){
        //Iconを表示
        AdsManager.instance.ctrlShowIcon(1, AdsUseDefine.Instance.AdsIconDisplaySizeViewFlg);

        //BANNER
        if(GameManager.GamePlayFlg == true){
            // Banners 1 and 2 are always shown oppositely according to GamePlayFlg, while banner 3
            // follows TopSceneFlg.
            AdsManager.instance.ctrlShowBanner(1, true);
            AdsManager.instance.ctrlShowBanner(2, false);
        }else{
            AdsManager.instance.ctrlShowBanner(1, false);
            AdsManager.instance.ctrlShowBanner(2, true);
        }
        AdsManager.instance.ctrlShowBanner(3, TopSceneController.TopSceneFlg);
    }

}
