/*
 * Links the game to mail, store pages, Facebook and Twitter through the Prime31 Android plugins.
 * Awake publishes the instance. Start subscribes to the plugins' login and request events,
 * initialises both plugins and picks the store link, and OnDestroy removes the same handlers.
 * Twitter posts are two-step: the message is stored in shareLink first, then posted at once or
 * from the login-success callback.
 */
using UnityEngine;
using Prime31;
using System;
using System.Collections.Generic;

public class SocialServices : MonoBehaviour {

    /// <summary>
    /// Set in Awake; a later instance replaces an earlier one.
    /// </summary>
    public static SocialServices Inst;

    public DisconnectWindow disconnectWindow;
    /// <summary>
    /// Stays empty unless the current store is one of the two handled in Start; every share and
    /// store-page call uses it as built.
    /// </summary>
    string appStoreLink = string.Empty;
    string shareLink = string.Empty;
    enum TwitterShareType {
        DescriptionShare,
        LevelUpShare
    }
    TwitterShareType twitterShareType;

    /// <summary>
    /// Only these four system language names are mapped; any other yields null, which string
    /// concatenation treats as empty.
    /// </summary>
    Dictionary<string, string> twitterLanguages = new Dictionary<string, string>() { 
        { "English", "en" }, {"Russian", "ru"}, {"German", "de"}, { "Chinese", "cn"} 
    };


    void Awake() {
        Inst = this;
    }

    void Start() {
        //Init Social Services
        FacebookManager.sessionOpenedEvent += OnSessionOpened;
        FacebookManager.loginFailedEvent += OnLoginFailed;

        TwitterManager.loginSucceededEvent += TwitterSuccessLogged;
        TwitterManager.loginFailedEvent += TwitterFailedLogged;
        TwitterManager.requestDidFailEvent += TwitterRequestFailed;

        Prime31.TwitterAndroid.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET", "twitterplugin");
        Prime31.FacebookAndroid.init(true);
        if (Settings.currentStore == Settings.typeStore.GoogleMarketStore) {
            appStoreLink = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID&hl=";
        }
        else if (Settings.currentStore == Settings.typeStore.AmazonStore) {
            appStoreLink = "http://www.amazon.com/mobile-apps/b?node=2350149011";
        }

    }

    void OnDestroy() {
        FacebookManager.sessionOpenedEvent -= OnSessionOpened;
        FacebookManager.loginFailedEvent -= OnLoginFailed;

        TwitterManager.loginSucceededEvent -= TwitterSuccessLogged;
        TwitterManager.loginFailedEvent -= TwitterFailedLogged;
        TwitterManager.requestDidFailEvent -= TwitterRequestFailed;
    }


    public void SendMail() {
        string email = "feedback@studio.example";
        string subject = EscapeURL("PixelMon Hunter Feedback");
        string body = EscapeURL("\r\n");
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }
    string EscapeURL(string url) {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }


    //open App's page in Market
    public void OpenAppPageInMarket() {
        string currentLangStr = "en";
        // TryGetValue writes its default (null) on a miss, so the "en" start value is not kept;
        // the code ends the Google Play link's "hl=" parameter.
        twitterLanguages.TryGetValue(Application.systemLanguage.ToString(), out currentLangStr);
        
        if (Application.platform == RuntimePlatform.Android) {
            // Only the Google Play link ends with the language parameter, so only it gets the code
            // appended.
            Application.OpenURL(Settings.currentStore == Settings.typeStore.GoogleMarketStore ? appStoreLink + currentLangStr : appStoreLink);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL(appStoreLink);
        }
    }
    public void OpenAppTwitterPage() {
        Application.OpenURL("https://twitter.com/Pixelmon_Hunter");
    }
    public void OpenAppFacebookPage() {
        Application.OpenURL("https://www.facebook.com/pages/Pixelmon-Hunter/466884276796405");
    }

    public void FacebookShare() {
        Dictionary<string, object> shareParams = new Dictionary<string, object>();
        // Shares the store link with a fixed title, picture and caption through the Facebook share
        // dialog.
        shareParams.Add("link", appStoreLink);
        shareParams.Add("name", "PixelMon Hunter");
        shareParams.Add("picture", "http://static.wixstatic.com/media/df357b_f401f33ce13d4fe0be467256911156ff.png_srz_p_922_367_85_22_0.50_1.20_0.00_png_srz");
        shareParams.Add("caption", " Play with me in Pixelmon Hunter!");
        shareParams.Add("description", string.Empty);
        
        FacebookAndroid.showFacebookShareDialog(shareParams);
    }


    void OnSessionOpened() {
    }
    void OnLoginFailed(P31Error error) {
    }


    public void TwitterShare() {
        twitterShareType = TwitterShareType.DescriptionShare;
        shareLink = "Play with me in Pixelmon Hunter!  " + appStoreLink;

        // When not logged in the post is deferred: TwitterSuccessLogged later posts whatever
        // shareLink holds at that time.
        if (!TwitterAndroid.isLoggedIn()) {
            TwitterAndroid.showLoginDialog(false);
        }
        else {
            PostTwitterMessage(shareLink);
        }
    }
    void TwitterSuccessLogged(string ans) {
        PostTwitterMessage(shareLink);
    }
    void TwitterFailedLogged(string error) {
        // Both Twitter failure events show the disconnect window with a retry message, and the
        // stored message is not posted.
        disconnectWindow.Init("TwitterFailedLogged", "Try later", true);
    }
    void TwitterRequestFailed(string answer) {
        disconnectWindow.Init("TwitterRequestFailed", "Try later", true);
    }

    public void PostLevelUpToTwitter() {
        twitterShareType = TwitterShareType.LevelUpShare;
        // The level is derived from the saved player experience through the player experience
        // table at the moment of the call.
        shareLink = "Я достиг " + GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player) + " уровня в игре Pixelmon Hunter. Присоединйся ко мне! " + appStoreLink;

        if (!TwitterAndroid.isLoggedIn()) {
            TwitterAndroid.showLoginDialog(false);
        }
        else {
            PostTwitterMessage(shareLink);
        }
    }
    public void PostTwitterMessage(string status) {
        TwitterAndroid.postStatusUpdate(status);
    }



    public void PostLevelUpToFacebook() {
        Dictionary<string, object> shareParams = new Dictionary<string, object>();
        
        shareParams.Add("link", appStoreLink);
        shareParams.Add("name", "PixelMon Hunter");
        // Same dialog as FacebookShare, but with a level-up caption and no picture.
        shareParams.Add("caption", " Я достиг " + GameUnitExp.GetLevelByExp(Settings.playerExp, ExpTableType.Player) + " уровня в игре Pixelmon Hunter. Присоединйся ко мне! ");
        shareParams.Add("description", string.Empty);

        FacebookAndroid.showFacebookShareDialog(shareParams);
    }
}
