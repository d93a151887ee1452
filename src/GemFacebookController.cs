/*
 * On Android, the Facebook SDK is started when this object wakes, or only an app activation is
 * logged if it is already running. The game's time is frozen while the SDK's own screens hide it.
 * Sharing the store link first needs a session, and LoginFacebook is called when there is none.
 * Login, share and invite results come back through callbacks that write to the console, and
 * InviteFriend also fills a UI grid with the friend query's results. Awake stores the instance in
 * the static Ins so other code can reach it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class GemFacebookController : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this on every instance, so it refers to whichever instance woke last.
    /// </summary>
    public static GemFacebookController Ins;

    private static FacebookDelegate<IGraphResult> Save;

    public string AndroidAppLink = "https://play.google.com/store/apps/details?id=com.nortador.rbcls";

    private void Awake()
    {
        Ins = this;

        // On any other platform Awake sets only Ins and does not touch the SDK.
        if (Application.platform == RuntimePlatform.Android)
        {
            // Init needs to happen once per run; if a later scene wakes another copy while the SDK
            // is ready, that copy only records an activation.
            if (!FB.IsInitialized)
            {
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                FB.ActivateApp();
            }
        }
    }
    void DeepLinkCallback(IAppLinkResult result)
    {
        if (!String.IsNullOrEmpty(result.Url))
        {
            // Only the query part of the URL is searched, so request_ids elsewhere in the URL does
            // not count.
            var query = new Uri(result.Url).Query;
            var requestIds = query.IndexOf("request_ids");
            if (requestIds != -1)
            {
            }
        }
    }
    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
        }
        else
        {
        }
    }
    /// <summary>
    /// The SDK calls this when its UI covers or uncovers the game; a timeScale of 0 stops
    /// time-scaled updates and physics until it is set back to 1.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void LoginFacebook()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");

        // The login outcome is not returned here; the SDK delivers it later to AuthCallback.
        FB.LogInWithReadPermissions(permissions, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        // This checks the SDK's current session state, not the result object.
        if (FB.IsLoggedIn)
        {
            // AccessToken class will have session details
            var aToken = AccessToken.CurrentAccessToken;
            // Print current access token's User ID
            Debug.Log(aToken.UserId);
            // Print current access token's granted permissions
            foreach (string perm in aToken.Permissions)
            {
                Debug.Log(perm);
            }
        }
        else
        {
        }
    }
    public void ShareLink()
    {
        if (FB.IsLoggedIn)
        {
            // The title and description are empty and no image is given; the outcome is delivered
            // to ShareCallback.
            FB.ShareLink(new System.Uri(AndroidAppLink), string.Empty, string.Empty, null, ShareCallback);
        }
        else
        {
            LoginFacebook();
            if (FB.IsLoggedIn)
            {
                FB.ShareLink(new System.Uri(AndroidAppLink), string.Empty, string.Empty, null, ShareCallback);
            }
        }
    }
    void ShareCallback(IShareResult result)
    {
        // A cancel goes down the same branch as an error, so Error may be empty in this log line.
        if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!String.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
        }
        else
        {
        }
    }
    void InviteFriend()
    {
        // The query asks for the user's id and first name plus up to 100 friends. Each ResultList
        // entry becomes a new Text object under the scene object named Grid, so that object must
        // be findable when the response arrives.
        FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,id)", HttpMethod.GET, delegate (IGraphResult result)
        {
            foreach (object q in result.ResultList)
            {
                var entry = new GameObject();
                entry.transform.parent = GameObject.Find("Grid").transform;
                var entryText = entry.AddComponent<Text>();
                entryText.text = q.ToString();
            }
        }, null);
        // Feed mode is set before the invite, and the invite outcome goes to HandleResult.
        FB.Mobile.ShareDialogMode = ShareDialogMode.FEED;
        FB.Mobile.AppInvite(
        new System.Uri("https://fb.me/APP_LINK_ID"), null, HandleResult);
    }
    void Callback(IGraphResult result)
    {
        
    }
    protected void HandleResult(IResult result)
    {
        // A null result ends the handler before any of its fields are read.
        if (result == null)
        {
            return;
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
        }
        else
        {
        }
    }

}
