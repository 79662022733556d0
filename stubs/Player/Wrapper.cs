// Platform wrapper stand-in (not the platform, ad or billing SDK): answers the calls that
// pridelio_Native makes to the Java class cn.pridelio.Wrapper. The can/is questions answer from
// settings (all yes unless a session or test says no); the show/share calls only log; a rewarded
// video reports itself watched by a message to giveRest, as the SDK does; a purchase is always
// declined (unpaid): the store's removeBuyingMask is called and nothing is credited.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public sealed class Wrapper
{
    public const string JavaClass = "cn.pridelio.Wrapper";

    public readonly Dictionary<string, bool> Answers = new Dictionary<string, bool>();
    public string Language = "zh";
    private readonly Action quit;

    public Wrapper(Action quit)
    {
        this.quit = quit;
        foreach (string q in new[] { "canShowMoreGame", "canShowEgame", "canShowVideo", "canShare", "IsShowdaily", "canShowRestore",
            "isShowQuitGame", "isShowDisclaimer", "isShowAnnouncement", "isShowDingyue", "openADGift", "ishaveBigDiamond" })
            Answers[q] = true;
    }

    public object Call(string method, object[] args)
    {
        if (Answers.TryGetValue(method, out bool yes)) return yes;
        string said = args.Length == 0 ? string.Empty : " " + string.Join(" ", args);
        switch (method)
        {
            case "languageType":
                return Language;
            case "ShowMoreGame": case "ShowBannerAD": case "HideBannerAD": case "ShowFullScreenAD": case "Share":
            case "ShareText": case "IsavePicture": case "ShowExchange": case "ShowAnnouncement":
                Debug.Log("[platform] " + method + said);
                return null;
            case "showVideo":
                Debug.Log("[platform] showVideo: watched");
                Deliver("giveRest", "video");
                return null;
            case "Purchase":
                Debug.Log("[platform] Purchase" + said + ": declined, unpaid");
                Deliver("removeBuyingMask", "cancel");
                return null;
            case "Restore":
                Debug.Log("[platform] Restore: nothing to restore");
                return null;
            case "QuitGame":
                Debug.Log("[platform] QuitGame");
                quit();
                return null;
        }
        throw new Exception("java.lang.NoSuchMethodError: " + method);
    }

    // The SDK answers on the main thread at a later frame, to the object that receives the message.
    private static void Deliver(string method, string argument)
    {
        Runtime.Later(() =>
        {
            foreach (GameObject go in Runtime.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in Runtime.ComponentsOf(go))
                    if (c is MonoBehaviour && c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                    {
                        go.SendMessage(method, argument);
                        return;
                    }
            }
            Debug.Log("[platform] no receiver for " + method);
        });
    }
}
