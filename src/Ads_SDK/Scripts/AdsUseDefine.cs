/*
 * Keeps one scene instance reachable through a static accessor and, when that instance wakes, sets
 * a flag if the screen's height-to-width ratio is at least 1.64.
 */
using UnityEngine;

public class AdsUseDefine : MonoBehaviour {
    //シーンの中にあるゲームオブジェクトを返してあげる。座標とか取得したい場合はこれ
    private static AdsUseDefine myInstance;
    public static AdsUseDefine Instance { 
        get { 
            if (myInstance == null) {
                myInstance = FindObjectOfType(typeof(AdsUseDefine)) as AdsUseDefine;
            }
            return myInstance; 
        } 
    }

    [HideInInspector]
    public bool AdsIconDisplaySizeViewFlg = false;

    //起動時
    void Awake()
    {

        if (null == myInstance)
        {
            myInstance = this;
            //RakutenのＳＤＫがIPAD在住環境だとあまりに大きくなるため、探す
            AdsIconDisplaySizeRatio();
        }
    }

    private void AdsIconDisplaySizeRatio(){
        float temp_GCD = MyLibrary.MyMethod.GreatestCommonDivisor(Screen.height, Screen.width);

        //UIの基本RatioSizeが2:3
        float temp_fHeiRatio = Screen.height / temp_GCD;
        float temp_fWidRatio = Screen.width / temp_GCD;

        // Dividing both sides by the same divisor leaves height/width unchanged: 1920x1080 gives
        // 16/9≈1.78, true; 2048x1536 gives 4/3≈1.33, false.
        AdsIconDisplaySizeViewFlg = (temp_fHeiRatio / temp_fWidRatio) >= 1.64F;
    }
}
