// AppliPromotion 動画広告プラグインの代わり: 広告サービスは作らず、渡されたコールバックで答える
using System;
using System.Collections.Generic;
using System.Linq;

public class APUnityPluginSetting
{
    public const string AndroidVideoAdAppKey = "AndroidVideoAdAppKey";
    public const string AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey";
    public const string AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId";
    public const string AndroidVideoAdUserId = "AndroidVideoAdUserId";
    public const string AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey";
    public const string callbackInitVideoAdObject = "callbackInitVideoAdObject";
    public const string callbackPrepareAdDelegateObject = "callbackPrepareAdDelegateObject";
    public const string callbackLoadTriggerObject = "callbackLoadTriggerObject";
    public const string callbackOnTriggerClickObject = "callbackOnTriggerClickObject";
    public const string isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";

    internal readonly Dictionary<string, object> param = new Dictionary<string, object>();

    public void setParam(string key, string value) { param[key] = value; }
    public void setParam(string key, bool value) { param[key] = value; }

    internal string Get(string key) { object v; return param.TryGetValue(key, out v) ? v as string ?? "" : ""; }
}

public static class APUnityPlugin
{
    static readonly Random rnd = new Random();

    // アプリキーがなければ失敗、あれば成功
    public static void InitVideoAdd(APUnityPluginSetting setting, Action success, Action<string> failure)
    {
        if (setting.Get(APUnityPluginSetting.AndroidVideoAdAppKey) == "") failure("no app key");
        else success();
    }

    public static void PrepareAdDelegate(APUnityPluginSetting setting, Action success, Action<string> failure)
    {
        success();
    }

    // 応答は渡されたトリガーキーとクリエイティブ ID
    public static void LoadTrigger(APUnityPluginSetting setting, Action<string> success, Action<string> failure)
    {
        string key = setting.Get(APUnityPluginSetting.AndroidVideoAdTriggerKey);
        success("triggerKey=" + key + "&creativeId=creative_" + key);
    }

    public static void OnTriggerClick(APUnityPluginSetting setting, Action<string> success, Action<string> failure, Action endcardClose, Action<string> endcardFailure)
    {
        Console.WriteLine("AppliPromotion: play video " + setting.Get(APUnityPluginSetting.AndroidVideoAdCreativeId));
        success("played");
        endcardClose();
    }

    public static Dictionary<string, string> parseObjectToDictionary(string text)
    {
        return text.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
    }

    public static string getTriggerKey(Dictionary<string, string> dict) { string v; return dict.TryGetValue("triggerKey", out v) ? v : ""; }
    public static string getCreativeId(Dictionary<string, string> dict) { string v; return dict.TryGetValue("creativeId", out v) ? v : ""; }

    public static string CreateRegisteredUserId(int length)
    {
        const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
        return new string(Enumerable.Range(0, length).Select(i => chars[rnd.Next(chars.Length)]).ToArray());
    }
}
