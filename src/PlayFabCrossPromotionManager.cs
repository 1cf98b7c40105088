/*
 * Keeps one persistent instance that reads an entry named by CrossPromoString from PlayFab title
 * data after each successful login and turns the reply into a CROSSPROMOSTATE. Awake sets the
 * state to FETCHING. The title-data event then sets it to FETCHED, NOT_ENABLED or NOT_FOUND, and
 * CrossPromoSeen sets it to SHOWED. GetImageUrl and GetGameId read the parsed
 * CrossPromotionPlayFabData, which is assigned only once the entry has been found.
 */
using UnityEngine;
using PlayFab.ClientModels;
using System;

public class PlayFabCrossPromotionManager : MonoBehaviour
{
    private static PlayFabCrossPromotionManager instance;
    public static PlayFabCrossPromotionManager Instance
    {
        get { return instance; }
    }
    private CROSSPROMOSTATE _currentState;
    private CrossPromotionPlayFabData data;
    private const string CrossPromoString = "CrossPromotionAndroid";
    private void Awake()
    {
        // The first instance claims the static slot and survives scene loads; any later copy
        // destroys its own GameObject.
        if (Instance == null)
        {
            _currentState = CROSSPROMOSTATE.FETCHING;
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    private void OnEnable()
    {
        // These subscriptions are paired with OnDisable, so a disabled manager stops reacting to
        // login and title-data events.
        PlayFabManager.onLoginSuccess += FetchCrossPromotionData;
        PlayFabManager.onGetTitleData += CatchCrossPromotionData;
    }

    private void OnDisable()
    {
        PlayFabManager.onLoginSuccess -= FetchCrossPromotionData;
        PlayFabManager.onGetTitleData -= CatchCrossPromotionData;
    }

    private void FetchCrossPromotionData(LoginResult result)
    {
        PlayFabManager.GetTitleData(CrossPromoString);
    }

    /// <summary>
    /// A null Data dictionary and a missing key both end in NOT_FOUND. An entry whose enabled flag
    /// is false still replaces data but yields NOT_ENABLED.
    /// </summary>
    private void CatchCrossPromotionData(GetTitleDataResult result)
    {
        if (result.Data != null)
        {
            if (result.Data.ContainsKey(CrossPromoString))
            {
                // JsonUtility matches JSON keys to the public field names enabled, id and
                // imageUrl; keys that don't match leave the field at its default.
                data = JsonUtility.FromJson<CrossPromotionPlayFabData>(result.Data[CrossPromoString]);
                if (data.enabled)
                {
                    _currentState = CROSSPROMOSTATE.FETCHED;
                }
                else
                {
                    _currentState = CROSSPROMOSTATE.NOT_ENABLED;
                }
            }
            else
            {
                _currentState = CROSSPROMOSTATE.NOT_FOUND;
            }
        }
        else
        {
            _currentState = CROSSPROMOSTATE.NOT_FOUND;
        }
    }

    public CROSSPROMOSTATE GetCurrentCrossPromoState()
    {
        return _currentState;
    }

    public string GetImageUrl()
    {
        return data.imageUrl;
    }

    public string GetGameId()
    {
        return data.id;
    }

    /// <summary>
    /// This overrides any fetched state, but a later title-data reply will set the state again.
    /// </summary>
    public void CrossPromoSeen()
    {
        _currentState = CROSSPROMOSTATE.SHOWED;
    }
}
/// <summary>
/// Serializable so JsonUtility can fill its public fields.
/// </summary>
[Serializable]
public class CrossPromotionPlayFabData
{
    public bool enabled;
    public string id;
    public string imageUrl;
}
