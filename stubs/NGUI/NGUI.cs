// NGUI の代わり: ウィジェット (スプライト、ラベル)、アトラス、RealTime、アルファのトゥイーン
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public UIAtlas atlas;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
    public string name;
}

public static class RealTime
{
    /// <summary>
    /// Here this is game time from Time.deltaTime, while NGUI's RealTime measures real time
    /// regardless of Time.timeScale.
    /// </summary>
    public static float deltaTime { get { return Time.deltaTime; } }
}

// from から to へアルファを変え、終わったら eventReceiver に callWhenFinished を送る
public class TweenAlpha : MonoBehaviour
{
    public float from = 1f;
    public float to = 1f;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    private float mFactor = 1f;

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tw = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
        tw.from = go.GetComponent<UIWidget>().alpha;
        tw.to = alpha;
        tw.duration = duration;
        tw.mFactor = 0f;
        return tw;
    }

    void Update()
    {
        if (mFactor >= 1f) return;
        mFactor = duration > 0f ? Math.Min(1f, mFactor + Time.deltaTime / duration) : 1f;
        GetComponent<UIWidget>().alpha = from + (to - from) * mFactor;
        if (mFactor >= 1f && null != eventReceiver && string.Empty != callWhenFinished)
        {
            eventReceiver.SendMessage(callWhenFinished);
        }
    }
}
