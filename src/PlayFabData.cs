/*
 * Turns a PlayerData into plain serializable snapshots. PlayFabPlayerData copies the player's
 * scalar values when it is built and wraps nested objects such as equipment, dates, missions,
 * inventory and energy in Serializable wrapper types. PlayFabProgressData keeps the stars earned
 * in each world. It can rebuild them as nested ProtectedInt lists.
 */
#region

using System;
using System.Collections.Generic;

#endregion

[Serializable]
public class PlayFabPlayerData
{
    public string name;

    public int number;

    public ProtectedInt coins;

    public ProtectedInt diamonds;

    public ProtectedInt actualReward;

    public ProtectedInt equipacionEquipo;

    public ProtectedInt gotDailyReward;

    public ProtectedInt noAds;

    public ProtectedInt tries;

    public SerializableEquipation currentEquipation;

    public SerializableDate lastDate;

    public SerializableDate lastRateDate;

    public SerializableDailyMissions dailyMissions;

    public SerializableInventory inventory;

    public SerializableEnergyManager energyManager;

    public string lastVersion;

    public byte rateType;

    /// <summary>
    /// Assigns all seventeen fields from the matching PlayerData getters, so the snapshot reflects
    /// the player only at the moment of construction.
    /// </summary>
    public PlayFabPlayerData(PlayerData data)
    {
        name = data.GetName();
        number = data.GetNumber();

        energyManager = new SerializableEnergyManager(data.GetEnergy());
        coins = data.GetCoins();
        diamonds = data.GetDiamonds();
        actualReward = data.GetActualReward();
        equipacionEquipo = data.GetEquipacionEquipo();
        currentEquipation = new SerializableEquipation(data.GetCurrentEquipation());
        lastDate = new SerializableDate(data.GetLastDate());
        lastRateDate = new SerializableDate(data.GetLastRateDate());
        dailyMissions = new SerializableDailyMissions(data.GetDailyMissions());
        inventory = new SerializableInventory(data.GetInventory());
        // Stores the flag as 1 for true and 0 for false, because the field is a ProtectedInt and
        // not a bool.
        gotDailyReward = data.GetGotDailyReward() == true ? 1 : 0;
        noAds = data.GetNoAds() == true ? 1 : 0;
        tries = data.GetTries();
        lastVersion = data.GetLastVersion();
        rateType = data.GetRateType();
    }
}

[Serializable]
public class PlayFabProgressData
{
    public List<WorldStars> totalStars;

    public PlayFabProgressData(PlayerData data)
    {
        data.GetTotalStars(out totalStars);
    }

    public void ToProtectedList(out List<List<ProtectedInt>> outList)
    {
        // Builds one inner list per world in totalStars order, so outList[i] matches
        // totalStars[i]. With three worlds, the capacity is 3 and three lists are added.
        outList = new List<List<ProtectedInt>>(totalStars.Count);

        for (var i = 0; i < totalStars.Count; i++)
        {
            var aux = new List<ProtectedInt>();
            totalStars[i].ToProtectedList(out aux);

            outList.Add(aux);
        }
    }
}
