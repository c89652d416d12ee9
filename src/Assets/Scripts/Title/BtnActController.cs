/*
 * Holds two static flags shared by the game's buttons, and handlers that call the social, ad-wall
 * and video managers and set both flags to true. Private methods load the title, play, book and
 * results scenes. GameButtonManager passes a click on only when GameButtonFlg is true or its own
 * DoNotUseflags is set, so these handlers leave game buttons working.
 */
using UnityEngine;

public class BtnActController : MonoBehaviour
{
    //処理制御フラグ　5回タッチ防止用エラー処理追加
    public static bool GameButtonFlg { get; set; }
    public static bool AppButtonFlg { get; set; }

	// Use this for initialization
	void Start () {
	
	}

    //タイトル遷移
    private void AppLoadTitle()
    {
        Application.LoadLevel("SceneTop");
    }
    //ゲーム開始遷移
    private void AppLoadStart()
    {
        Application.LoadLevel("ScenePlay");                
    }
    //図鑑遷移
    private void AppLoadIllustratedBook()
    {
        Application.LoadLevel("SceneIllustratedBook");
    }
    //リザルト遷移
    private void AppLoadResult(int inResultsNo)
    {
        GameDataManager.Instance._ResultsNo = inResultsNo;
        
        // Result numbers 1 to 5 map to 100, 75, 55, 35 and 20; any other number, such as 0 or 6,
        // gives 0.
        if(inResultsNo == 1) {
            GameDataManager.Instance._Percentage = 100;
        }else if(inResultsNo == 2) {
            GameDataManager.Instance._Percentage = 75;
        }else if(inResultsNo == 3) {
            GameDataManager.Instance._Percentage = 55;
        }else if(inResultsNo == 4) {
            GameDataManager.Instance._Percentage = 35;
        }else if(inResultsNo == 5) {
            GameDataManager.Instance._Percentage = 20;
        }else {
            GameDataManager.Instance._Percentage = 0;
        }

        // Both values are stored on the singleton before the scene load call.
        Application.LoadLevel("SceneResults");
    }

    //line
    public void callLine()
    {
        SocialManager.Instance.call_Line_ShortURL();
        AppButtonFlg = true;
        GameButtonFlg = true;
    }

    //twitter
    public void callTwitter()
    {
        SocialManager.Instance.call_Twitter_ShortURL();
        AppButtonFlg = true;
        GameButtonFlg = true;
    }

    //Review
    public void callReview()
    {
        SocialManager.Instance.call_ReviewURL();
        AppButtonFlg = true;
        GameButtonFlg = true;
    }

    //告知App
    public void callWallApp()
    {
        // The two wall handlers differ only in the argument, 1 here and 2 below.
        AdsManager.instance.ctrlShowWall(1);
        AppButtonFlg = true;
        GameButtonFlg = true;
    }

    //告知App
    public void callWallApp_ApPr()
    {
        AdsManager.instance.ctrlShowWall(2);
        AppButtonFlg = true;
        GameButtonFlg = true;
    }

    //告知アプリ遷移確認
    public void callVideoApp()
    {
        // Unlike the other handlers, this one sets the flags before the manager call.
        AppButtonFlg = true;
        GameButtonFlg = true;
        //表示
        AdsManagerVideo.Instance.ctrlShowVideo();
    }
}
