/*
 * Routes a touch on an in-game button to a named method on another object through SendMessage.
 * OnClick first checks DoNotUseflags or the static BtnActController.GameButtonFlg. It then finds
 * the target by tag or uses the assigned object, and picks the argument form from ArgumentUseFlg,
 * arrFlg and whether strArgument is empty.
 */
using UnityEngine;

/// <summary>
/// Unity adds a UISprite and a BoxCollider when this component is attached, and the collider gives
/// the object something to be clicked.
/// </summary>
[RequireComponent(typeof(UISprite), typeof(BoxCollider))]

//ゲームプレイ中のＵＩタッチするボタンメインクラス
public class GameButtonManager : MonoBehaviour
{
    //タッチしたときに反応する対象のタイプ
    [HideInInspector]
    public enum enumTargetType
    {
        AppManager,     //アプリケーションマネージャー
        MainPanel,      //その画面
        ObjectSelect,   //コールオブジェクトを指定
    };
    [HideInInspector]
	public enumTargetType TargetType;

    //タッチした時に反応する対象のオブジェクト名
    [HideInInspector]
    public GameObject TargetObj;

    //リアクションする関数に引数があるかどうか
    [HideInInspector]
    public bool ArgumentUseFlg;

    //リアクションする関数名
    [HideInInspector]
    public string functionName;
    //リアクションする関数に渡すのに引数stringあるとき
    [HideInInspector]
    public string strArgument;
    //リアクションする関数に渡すのに引数intのとき
    [HideInInspector]
    public int intArgument;
    //引数に複数のパラメーターを渡すための「arrFlgフラグ」
    [HideInInspector]
    public bool arrFlg;

    //「true=BtnActController.GameButtonFlg制御を無視する」
    [HideInInspector]
    public bool DoNotUseflags;

    //==================

    void OnClick()
    {
        //ダブルタッチ防止
        if (DoNotUseflags ||
            BtnActController.GameButtonFlg )
        {
            // An empty method name ends the click with nothing sent.
            if (string.Empty == functionName)
            {
                return;
            }
            // For the two tag types the lookup overwrites TargetObj and the found object stays in
            // the field; ObjectSelect keeps whatever was assigned.
            switch (TargetType)
            {
                case enumTargetType.AppManager:
                    //アプリケーションマネージャースクリプトを取得するために親にあるタグを利用
                    TargetObj = GameObject.FindGameObjectWithTag("AppManager");
                    break;
                case enumTargetType.MainPanel:
                    //上記コメントと同様
                    TargetObj = GameObject.FindGameObjectWithTag("MainPanel");
                    break;
            }
            // If no object has the tag, TargetObj is null and the click does nothing.
            if (null != TargetObj)
            {
                if (ArgumentUseFlg)
                {
					// With intArgument 3 and strArgument "A", arrFlg sends the array {"3", "A"};
					// with an empty strArgument, even arrFlg falls through to the int branch.
					if (arrFlg
                        && strArgument != string.Empty)
                    {
                        string[] strTempArray = new string[2] { intArgument.ToString(), strArgument };
                        TargetObj.SendMessage(functionName, strTempArray);
                    }
                    else if (strArgument != string.Empty)
                    {
                        Debug.Log("TargetObj=" + TargetObj);
                        Debug.Log("functionName=" + functionName + "  strArgument=" + strArgument);
                        TargetObj.SendMessage(functionName, strArgument);
                    }
                    else
                    {
                        TargetObj.SendMessage(functionName, intArgument);
                    }
                }
                else
                {
                    TargetObj.SendMessage(functionName);
                }
            }
        }
    }
}
