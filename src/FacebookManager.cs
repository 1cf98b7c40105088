/*
 * Keeps one persistent Facebook login helper: the first instance initializes the SDK and survives
 * scene loads, and later copies destroy themselves. Login either asks for the public profile
 * permission or, when the SDK is already logged in, reports success at once. Results go out as
 * true or false through the static onFacebookLogin callback, including cancel, error and logout.
 * IsUserLogged needs both the SDK's login state and a flag that is set only after a successful
 * login in this run.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    private static FacebookManager instance;

    public static Action<bool> onFacebookLogin;


    public static FacebookManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Set by LoginAction and cleared on a cancelled or failed login; LogOut does not touch it.
    /// </summary>
    bool _hasLogged;

    private void Awake()
    {
        if (Instance == null)
        {
            _hasLogged = false;
            instance = this;
            DontDestroyOnLoad(gameObject);
            FB.Init(OnInitComplete, OnHideUnity);
        } else {
            Destroy(gameObject);
        }
    }

    public void Login()
    {
        if (FB.IsInitialized)
        {
            // Runs before the login call, and only when the SDK is initialized; otherwise Login
            // does nothing.
            MacroAdsManager.Instance.noAdAfterOnPause = true;
            if (!FB.IsLoggedIn)
            {
                var permissions = new List<string>() { "public_profile" };
                FB.LogInWithReadPermissions(permissions, OnFBLogin);
            } else
            {
                LoginAction();
            }
        }
    }

	private void OnInitComplete()
    {
        FB.ActivateApp();
    }

    private void OnHideUnity(bool focused)
    {
    }

    private void OnFBLogin(ILoginResult result)
    {
        if (!result.Cancelled)
        {
            //If there are no errors
            if(string.IsNullOrEmpty(result.Error))
            {
                LoginAction();
            }
            else //Manage errors
            {
                _hasLogged = false;
                if (onFacebookLogin != null)
                    onFacebookLogin(false);
            }
        } else
        {
            _hasLogged = false;
            if (onFacebookLogin != null)
                onFacebookLogin(false);
            Debug.Log("Not logged in");
        }
    }

    private void LoginAction()
    {
        _hasLogged = true;
        if (onFacebookLogin != null)
            onFacebookLogin(true);
    }

    public string GetCurrentAccessToken()
    {
        return AccessToken.CurrentAccessToken.TokenString;
    }

    public bool IsUserLogged()
    {
        return FB.IsLoggedIn && _hasLogged;
    }

    public void LogOut()
    {
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            if (onFacebookLogin != null)
                onFacebookLogin(false);
        }
    }
}
