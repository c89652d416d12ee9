/*
 * Builds share links: LINE and Twitter URLs carry the inspector message and short URL escaped by
 * Uri.EscapeDataString, and the review URL is opened as given. Instance looks up a SocialManager
 * in the scene on first use and caches it.
 */
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    //シーンの中にあるゲームオブジェクトを返してあげる。
    private static SocialManager myInstance;
    public static SocialManager Instance { 
        get { 
            if (myInstance == null) {
                myInstance = FindObjectOfType(typeof(SocialManager)) as SocialManager;
            }
            return myInstance; 
        } 
    }

    //シェアする文章
    public string strMessage;
    //アプリの短縮URL
    public string strShortURL;
    //レビューURL
    public string strReviewURL;

    //LINEで送る
    public void call_Line_ShortURL()
    {
        // The message and short URL go into one text parameter, joined by a newline that is
        // escaped as %0A.
        Application.OpenURL("http://line.me/R/msg/text/?" + System.Uri.EscapeDataString(strMessage + "\n" + strShortURL));
    }

    //Twitterでつぶやく
    public void call_Twitter_ShortURL()
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(strMessage) + "&url=" + System.Uri.EscapeDataString(strShortURL));
    }

    //レビュー
    public void call_ReviewURL()
    {
        Application.OpenURL(strReviewURL);
    }
}
