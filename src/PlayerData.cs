/*
 * Keeps one player's progress and holdings (name, currencies, per-level stars, equipment,
 * missions, inventory, energy, ad and rating state) and moves it between live, save-file and
 * PlayFab forms. PlayerData is the live object: it is built empty, from a SerializablePlayerData
 * when loading, or filled by SetData, SetProgress and SetUnlockedEquipation from PlayFab payloads,
 * and SerializablePlayerData copies it back out for saving. Key numbers are ProtectedInt, which
 * stores each int XOR-ed with its own random secret and decrypts on every read. Static events tell
 * listeners about currency, equipment and rewarded-offer changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Player progress and collectibles
public class PlayerData
{

    private string name;
    private int number;
    private ProtectedInt coins, diamonds;
    /// <summary>
    /// Stars per world, then per level: totalStars[w][l] is 0 to 3 for an unlocked level, and a
    /// missing entry means locked. Index 0 of each world is filled as a placeholder, so levels
    /// count from 1.
    /// </summary>
    private List<List<ProtectedInt>> totalStars;
    private ProtectedInt actualReward;
    private ProtectedInt equipacionEquipo;
    private EnergyManager energyManager;
    private Equipation currentEquipation;
    private UnlockedEquipation unlockedEquipations;
    private DateTime lastDate;
    private DailyMissions dailyMissions;
    private Inventory inventory;
    /// <summary>
    /// Booleans kept as protected 0 or 1; the getters turn any nonzero value into true.
    /// </summary>
    private ProtectedInt noAds;
    private ProtectedInt gotDailyReward;
    private List<NewEquipation> newEquipations;
    private ProtectedInt tries;

    /// <summary>
    /// Rewarded ads watched since the last ResetAds; together with _ableToWatchReward it gates the
    /// offer, which closes at 6.
    /// </summary>
    private int _rewardedAdsUsed;
    private bool _ableToWatchReward;
    private DateTime lastRateDate;
    private string lastVersion;
    private byte rateType;

    // Notify when equipment change
    public static Action onNewEquipation;
    public static Action onCurrencyChanged;
    public static Action onEquipoChanged;
    public static Action onRewardedOfferEnabled;

// Empty base data used if there is none system-saved data.
public PlayerData()
    {
        name = "Hero";
        number = 1;
        coins = diamonds = actualReward = equipacionEquipo = 0;

        noAds = 0;
        // InitializeStructs must run before anything reads totalStars or the equipment; it also
        // unlocks level 1 of world 0. lastDate and lastRateDate start at tick zero, the earliest
        // DateTime.
        InitializeStructs();
        lastDate = new DateTime(0);
        lastRateDate = new DateTime(0);
        dailyMissions = new DailyMissions();
        inventory = new Inventory();
        energyManager = new EnergyManager();
        gotDailyReward = 0;
        newEquipations = new List<NewEquipation>();
        tries = 0;
        _ableToWatchReward = false;
        _rewardedAdsUsed = 0;
        lastVersion = string.Empty;
        rateType = 0;

    }

    // Data based on another Player Data (copy).
    public PlayerData(PlayerData other)
    {
        name = other.GetName();
        number = other.GetNumber();

        coins = other.GetCoins();
        diamonds = other.GetDiamonds();
        actualReward = other.GetActualReward();

        // Only the outer list is new; the inner per-world lists are shared with other, so changing
        // a star through either object shows in both. The other members below are assigned as the
        // getters return them.
        totalStars = new List<List<ProtectedInt>>(other.totalStars);

        lastDate = other.GetLastDate();
        dailyMissions = other.GetDailyMissions();
        inventory = other.GetInventory();
        currentEquipation = other.GetCurrentEquipation();
        unlockedEquipations = other.GetUnlockedEquipations();

        energyManager = other.GetEnergy();
        equipacionEquipo = other.GetEquipacionEquipo();
        // Goes through the bool getters, so any nonzero flag is stored back as exactly 1.
        noAds = (other.GetNoAds()) ? 1 : 0;
        gotDailyReward = (other.GetGotDailyReward()) ? 1 : 0;
        newEquipations = other.GetNewEquipations();
        tries = other.GetTries();
        _ableToWatchReward = other.IsAbleToWatchRewards();
        _rewardedAdsUsed = other.GetAdsUsed();
        lastRateDate = other.GetLastRateDate();
        lastVersion = other.GetLastVersion();
        rateType = other.GetRateType();
    }

    // Data based on a deep-copy of PlayerDataSerializable
    public PlayerData(SerializablePlayerData serializablePlayerData)
    {
        // A missing name yields a fresh player whose lastDate is the current online time; fields
        // not set in this branch, such as noAds, lastVersion, lastRateDate and the ad counters,
        // keep their default values.
        if (serializablePlayerData.name == string.Empty || serializablePlayerData.name == null)
        {
            name = "Hero";
            number = 1;
            coins = diamonds = actualReward = equipacionEquipo = tries = 0;
            InitializeStructs();
            lastDate = GlobalDateTime.GetOnlineDateTime();
            dailyMissions = new DailyMissions();
            inventory = new Inventory();
            gotDailyReward = 0;
            energyManager = new EnergyManager();
            newEquipations = new List<NewEquipation>();
        }
        else
        {
            name = serializablePlayerData.name;
            number = serializablePlayerData.number;
            coins = serializablePlayerData.coins;
            diamonds = serializablePlayerData.diamonds;
            actualReward = serializablePlayerData.actualReward;
            equipacionEquipo = serializablePlayerData.equipacionEquipo;
            gotDailyReward = (serializablePlayerData.gotDailyReward) ? 1 : 0;
            // A save without star data gets a single empty world, so GetCurrentWorld returns 1 and
            // no level entry exists yet.
            if (serializablePlayerData.totalStars != null)
            {
                totalStars = new List<List<ProtectedInt>>(serializablePlayerData.totalStars);
            }
            else
            {
                totalStars = new List<List<ProtectedInt>>();
                //New player, unlock the first level
                totalStars.Add(new List<ProtectedInt>());
            }
            if (serializablePlayerData.unlockedEquipation != null)
            {
                unlockedEquipations = serializablePlayerData.unlockedEquipation.ToUnlockedEquipation();
            }
            else
            {
                unlockedEquipations = new UnlockedEquipation();
            }
            if (serializablePlayerData.currentEquipation != null)
            {
                currentEquipation = serializablePlayerData.currentEquipation.ToEquipation();
            }
            else
            {
                currentEquipation = new Equipation(true);
            }
            lastDate = serializablePlayerData.lastDate.ToDateTime();
            // When the save has no rate date, lastRateDate keeps default(DateTime).
            if (serializablePlayerData.lastRateDate != null)
                lastRateDate = serializablePlayerData.lastRateDate.ToDateTime();

            // These nested parts must be present in a named save: each is converted without a null
            // check.
            dailyMissions = serializablePlayerData.dailyMissions.ToDailyMissions();
            inventory = serializablePlayerData.inventory.ToInventory();
            energyManager = serializablePlayerData.energyManager.ToEnergyManager();
            newEquipations = serializablePlayerData.newEquipations;
            noAds = (serializablePlayerData.NoAds) ? 1 : 0;
            tries = serializablePlayerData.tries;

            _rewardedAdsUsed = serializablePlayerData.rewardedAdsUsed;
            _ableToWatchReward = serializablePlayerData._ableToWatchReward;
            lastVersion = serializablePlayerData.lastVersion;
            rateType = serializablePlayerData.rateType;
        }
    }

    internal void GiveFacebookGift()
    {
        inventory.AddPowerUp(0);
        inventory.AddPowerUp(1);
        inventory.AddPowerUp(2);
        inventory.AddPowerUp(3);
        inventory.AddBag(0);
    }

    // Receives data from PlayFabManager
    public void SetData(PlayFabPlayerData data)
    {
        // Replaces profile, currency, current equipment, dates, missions, daily reward, noAds,
        // tries and rating fields from the PlayFab payload; stars, unlocked equipment,
        // new-equipment markers and the rewarded-ad counters stay as they are and come through
        // SetProgress, SetUnlockedEquipation or local state.
        name = data.name;
        number = data.number;    
        inventory = data.inventory.ToInventory();
        coins = data.coins;
        diamonds = data.diamonds;
        actualReward = data.actualReward;
        equipacionEquipo = data.equipacionEquipo;
        energyManager = data.energyManager.ToEnergyManager();
        currentEquipation = data.currentEquipation.ToEquipation();
        lastDate = data.lastDate.ToDateTime();
        lastRateDate = data.lastRateDate.ToDateTime();
        dailyMissions = data.dailyMissions.ToDailyMissions();
        gotDailyReward = data.gotDailyReward;
        noAds = data.noAds;
        tries = data.tries;
        lastVersion = data.lastVersion;
        rateType = data.rateType;
    }
    public void SetProgress(PlayFabProgressData progress)
    {
        // Replaces the whole star table with the list built from the payload.
        progress.ToProtectedList(out totalStars);
    }

    public void SetUnlockedEquipation(PlayFabUnlockedData unlocked)
    {
        unlockedEquipations.SetEquipations(unlocked);
    }

    private void InitializeStructs()
    {
        // SetLevelStar(0, 1, 0) grows the empty table to world 0 = [0, 0], leaving level 1
        // unlocked with no stars and everything else locked.
        totalStars = new List<List<ProtectedInt>>();
        SetLevelStar(0, 1, 0);
        currentEquipation = new Equipation(true);
        unlockedEquipations = new UnlockedEquipation();
    }


    public string GetName() { return name; }
    public int GetNumber() { return number; }

    public int GetTotalStarsInWorld(int worldIndex)
    {
        // Worlds beyond the table count as 0 stars. Each + builds a new ProtectedInt with a fresh
        // secret; the result converts to int on return.
        if (worldIndex < totalStars.Count)
        {
            ProtectedInt total = 0;
            foreach (ProtectedInt d in totalStars[worldIndex])
                total = total + d;

            return total;
        }
        return 0;
    }

    //return sum of all stars of a season
    public int GetTotalStarsInSeason(int worlds)
    {
        int stars = 0;
        // A season is four consecutive worlds: season 1 sums worlds 4 to 7, and worlds not yet in
        // the table add 0.
        for (int i = (worlds * 4); i < ((worlds * 4) + 4); i++)
        {
            stars += GetTotalStarsInWorld(i);
        }
        return stars;
    }
    // Return the actual total star count.
    public int GetTotalStars()
    {
        ProtectedInt total = 0;
        for (int i = 0; i < totalStars.Count; i++)
            foreach (ProtectedInt d in totalStars[i])
                total = total + d;
        return total;
    }

    //Last world unlocked
    public int GetCurrentWorld()
    {
        // This is the number of world lists, not a zero-based index: with worlds 0 and 1 present
        // it returns 2.
        return totalStars.Count;
    }

    public ProtectedInt GetCoins() { return coins; }
    public ProtectedInt GetDiamonds() { return diamonds; }
    public EnergyManager GetEnergy() { return energyManager; }

    public override string ToString()
    {
        string s = "" + name + ", number: " + number.ToString() + ", coins: " + coins;
        s += "\n " + unlockedEquipations.ToString();
        s += "\n" + dailyMissions.ToString();
        s += "\n" + inventory.ToString();
        s += "\n" + newEquipationsToString();
        s += "\n" + _ableToWatchReward;
        s += "\n" + _rewardedAdsUsed;
        return s;
    }

    // Receives a list of lists of star of level.
    public void GetTotalStars(out List<List<ProtectedInt>> outList)
    {
        // Copies the outer list only; the inner lists stay shared with this object.
        outList = new List<List<ProtectedInt>>(totalStars);
    }

    // Receives a list of lists of int of star of level.
    public void GetTotalStars(out List<WorldStars> outList)
    {
        // Builds a separate plain copy for saving: each star entry is passed to AddElement in
        // order, so outList[i] mirrors totalStars[i].
        outList = new List<WorldStars>(totalStars.Count);
        for (int i = 0; i < totalStars.Count; i++)
        {
            WorldStars ws = new WorldStars();
            ws.worldStars = new List<int>();
            outList.Add(ws);
            for (int j = 0; j < totalStars[i].Count; j++)
            {
                outList[i].AddElement(totalStars[i][j]);
            }
        }
    }

    // returns the stars earned on a specific level
    // returns -1 if the level is not unlocked.
    public int GetStarsInLevel(int world, int levelIndex)
    {
        int defaultReturnNumber = -1;
        // A missing world or level returns -1, which SetLevelStar uses to detect a locked level.
        if (world < totalStars.Count && levelIndex < totalStars[world].Count)
            return totalStars[world][levelIndex];
        else
            return defaultReturnNumber;
    }



    internal Equipation GetCurrentEquipation()
    {
        return currentEquipation;
    }

    internal UnlockedEquipation GetUnlockedEquipations()
    {
        return unlockedEquipations;
    }

    // Used by daily missions and daily reward.
    public DateTime GetLastDate()
    {
        return lastDate;
    }

    public DailyMissions GetDailyMissions()
    {
        return dailyMissions;
    }

    public ProtectedInt GetActualReward()
    {
        return actualReward;
    }

    public Inventory GetInventory()
    {
        return inventory;
    }

    public ProtectedInt GetEquipacionEquipo()
    {
        return equipacionEquipo;
    }

    public ProtectedInt GetFirstLockedLevel()
    {
        // Counts every level entry after the index-0 placeholder across all worlds, i.e. the
        // unlocked levels; with world 0 = [0, 3, 0] and world 1 = [0, 0] it returns 3.
        ProtectedInt first = 0;
        for (int i = 0; i < totalStars.Count; i++)
        {
            for (int j = 1; j < totalStars[i].Count; j++)
            {
                first++;
            }
        }
        return first;
    }

    public ProtectedInt GetFirstLockedLevelInWorld(int world)
    {
        ProtectedInt first = 0;
        // Same count restricted to a group of four table rows, matching GetTotalStarsInSeason:
        // world 1 covers rows 4 to 7, stopping at the end of the table.
        for (int i = world*4; i < (world * 4)+4 && i < totalStars.Count; i++)
        {
            for (int j = 1; j < totalStars[i].Count; j++)
            {
                first++;
            }
        }
        return first;
    }

    public bool GetNoAds()
    {
        return noAds != 0;
    }

    public bool GetGotDailyReward()
    {
        return gotDailyReward != 0;
    }

    public List<NewEquipation> GetNewEquipations()
    {
        return newEquipations;
    }

    public ProtectedInt GetTries()
    {
        return tries;
    }

    public bool IsAbleToWatchRewards()
    {
        // The offer is open only while the flag is set and fewer than 6 ads were watched; at 6 it
        // stays closed until ResetAds.
        return _ableToWatchReward && _rewardedAdsUsed < 6;
    }

    public int GetAdsUsed() { return _rewardedAdsUsed; }

    public DateTime GetLastRateDate()
    {
        return lastRateDate;
    }

    public string GetLastVersion()
    {
        return lastVersion;
    }

    public byte GetRateType()
    {
        return rateType;
    }

    public void SetName(String newName)
    {
        if (newName != name)
        {
            name = newName;
        }
    }

    public void SetNumber(int number)
    {
        this.number = number;
    }

    public void SetLevelStar(int world, int level, int value)
    {
        // sets a star value to a given level
        value = Mathf.Clamp(value, 0, 3);
        // The value is first clamped to 0..3, so -1 becomes 0. The table grows one step per
        // recursive call: with one world stored, SetLevelStar(3, 1, 2) adds empty worlds 1, 2 and
        // 3, then entries 0 and 1 of world 3, then stores 2. Worlds 20 and above are ignored.
        if (world < totalStars.Count)
        {
            if (level < totalStars[world].Count)
            {
                totalStars[world][level] = value;
                // Any nonzero result unlocks what follows: past the last level of a world (per
                // LevelSelectUIController.GetLevelsPerWorld) it opens level 1 of the next world,
                // otherwise the next level of the same world, each with 0 stars and only while
                // still locked, so earned stars are not overwritten.
                if (value != 0)
                {
                    if (level >= LevelSelectUIController.GetLevelsPerWorld())
                    {
                        if (GetStarsInLevel(world + 1, 1) == -1)
                        {
                            SetLevelStar(world + 1, 1, 0);
                        }
                    }
                    else if (GetStarsInLevel(world, level + 1) == -1)
                    {
                        SetLevelStar(world, level + 1, 0);
                    }
                }
            }
            else
            {
                totalStars[world].Add(0);
                SetLevelStar(world, level, value);
            }
        }
        else if (world < 20)
        {
            totalStars.Add(new List<ProtectedInt>());
            SetLevelStar(world, level, value);
        }
    }

    public void AddCoins(int amount)
    {
        // The sum is re-encrypted under a new secret, and listeners are told after every call,
        // even when amount is 0.
        coins = (int)coins + amount;
        onCurrencyChanged?.Invoke();
    }

    public void AddDiamonds(int amount)
    {
        diamonds = (int)diamonds + amount;
        onCurrencyChanged?.Invoke();
    }

    public void RemoveCoins(int amount)
    {
        coins = (int)coins - amount;
        // Spending more than is held leaves 0 instead of a negative balance: 50 coins minus 80
        // gives 0.
        if (coins < 0)
            coins = 0;
        onCurrencyChanged?.Invoke();
    }

    public void RemoveDiamonds(int amount)
    {
        diamonds = (int)diamonds - amount;
        if (diamonds < 0)
            diamonds = 0;
        onCurrencyChanged?.Invoke();
    }

    public void SetLastDate(DateTime last)
    {
        lastDate = last;
    }
    public void SetDailyMissions(DailyMissions d)
    {
        dailyMissions = d;
    }

    public void SetActualReward(ProtectedInt ar)
    {
        actualReward = ar;
    }
    public void SetInventory(Inventory inv)
    {
        inventory = inv;
    }
    public void SetEquipacionEquipo(ProtectedInt e)
    {
        equipacionEquipo = e;
        onEquipoChanged?.Invoke();
    }

    public void SetNoAds(bool value)
    {
        noAds = (value) ? 1 : 0;
    }

    public void SetGotDailyReward(bool b)
    {
        gotDailyReward = (b) ? 1 : 0;
    }

    public void AddNewEquipation(ushort tier, ushort indice, ushort parte)
    {
        // Only equipment already in the unlocked set is marked as new, so the unlock must happen
        // first; the same item can be added more than once.
        if (unlockedEquipations.HasEquipacion(tier, indice, parte))
        {
            newEquipations.Add(new NewEquipation(tier, indice, parte));
            onNewEquipation?.Invoke();
        }
    }

    public void RemoveNewEquipation(ushort tier, ushort indice, ushort parte)
    {
        // Removes only the first matching marker, then notifies and stops; with no match nothing
        // happens and no event fires.
        for (int i = 0; i < newEquipations.Count; i++)
        {
            if (newEquipations[i].CheckSame(tier, indice, parte))
            {
                
                newEquipations.RemoveAt(i);
                onNewEquipation?.Invoke();
                Debug.Log(newEquipationsToString());
                return;
            }
        }
    }

    public bool CheckOnNewEquipation(ushort tier, ushort indice, ushort parte)
    {
        for (int i = 0; i < newEquipations.Count; i++)
        {
            if (newEquipations[i].CheckSame(tier, indice, parte))
            {
                return true;
            }
        }
        return false;
    }

    public bool IsNewEquipationsEmpty()
    {
        return (newEquipations.Count == 0);
    }

    public string newEquipationsToString()
    {
        string result = string.Empty;
        for (int i=0; i < newEquipations.Count; i++)
        {
            result += newEquipations[i].AString();
            result += "\n";
        }
        return result;
    }

    public void AddTry()
    {
        tries++;
    }

    public void ResetTry()
    {
        tries = 0;
    }

    public void AdWatched()
    {
        _rewardedAdsUsed++;
        // The analytics call fires at exactly the third ad; later ads do not repeat it until
        // ResetAds brings the count back under 3.
        if(_rewardedAdsUsed == 3)
        {
            FirebaseManager.Instance.LogAllRewardedsSeen();
        }
    }
    public void ResetAds()
    {
        _rewardedAdsUsed = 0;
    }

    public void SetAbleToWatchRewards(bool v)
    {
        Debug.Log("able to watch rewards: " + v);
        _ableToWatchReward = v;
        // Listeners hear only the enabling; switching the offer off raises no event.
        if (_ableToWatchReward)
            onRewardedOfferEnabled?.Invoke();
    }

    // Enable offer when out of diamonds or energy, otherwise disable it once diffDays is one or more
    public void CheckRewardedOffer(int diffDays)
    {
        if (diamonds == 0 || energyManager.GetEnergy() == 0)
        {
            SetAbleToWatchRewards(true);
            return;
        }

        // With diamonds and energy left and diffDays 0 or less, the flag is left as it was.
        if (diffDays >= 1)
        {
            SetAbleToWatchRewards(false);
            return;
        }
    }

    public void SetLastRateDate(DateTime d)
    {
        lastRateDate = d;
    }

    public void SetLastVersion(string s)
    {
        lastVersion = s;
    }

    public void SetRateType(byte n)
    {
        rateType = n;
    }

    public static bool operator ==(PlayerData p1, PlayerData p2)
    {
        // Equality checks only name, number, coins, diamonds, the overall star sum, inventory and
        // unlocked equipment; dates, missions, energy and ad state are ignored. Stars are compared
        // as one total, so [0, 3, 0] and [0, 0, 3] in world 0 count as equal.
        bool isSame = true;

        if (p1.name != p2.name)
            return false;
        if (p1.number != p2.number)
            return false;
        if (p1.coins != p2.coins)
            return false;
        if (p1.diamonds != p2.diamonds)
            return false;
        if (p1.GetTotalStars() != p2.GetTotalStars())
            return false;
        if (p1.inventory != p2.inventory)
            return false;
        if (p1.unlockedEquipations != p2.unlockedEquipations)
            return false;

        return isSame;
    }

    public static bool operator !=(PlayerData p1, PlayerData p2)
    {
        return !(p1 == p2);
    }

    // CHEATS
    public void UnlockEverything()
    {
        // Gives 3 stars to levels 1 to 5 of all 20 worlds, each set also unlocking what follows;
        // level 5 of world 19 first gets 3, then the -1 is clamped to 0, leaving it unlocked with
        // no stars.
        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                if (j != 0)
                {
                    SetLevelStar(i, j, 3);
                }
                if (j == 5 && i == 19)
                {
                    SetLevelStar(i, j, -1);
                }
            }
        }
    }
    public void SetCurrentLevelsTo(int c)
    {
        // Overwrites every existing entry, placeholders included, with c; it neither adds nor
        // removes levels.
        foreach(List<ProtectedInt> list in totalStars)
        {
            for(int i = 0; i < list.Count; i++)
            {
                list[i] = c;
            }
        }
    }
}

// Version of Player data used by system for serialize and encrypt
[Serializable]
public class SerializablePlayerData
{
    public string name;
    public int number;
    public ProtectedInt coins, diamonds;
    public ProtectedInt actualReward;
    public ProtectedInt equipacionEquipo;
    public List<List<ProtectedInt>> totalStars;
    public SerializableUnlockedEquipation unlockedEquipation;
    public SerializableEquipation currentEquipation;
    public SerializableDate lastDate;
    public SerializableDate lastRateDate;
    public SerializableDailyMissions dailyMissions;
    public SerializableInventory inventory;
    public SerializableEnergyManager energyManager;
    public bool NoAds;
    public bool gotDailyReward;
    public List<NewEquipation> newEquipations;
    public ProtectedInt tries;
    public int rewardedAdsUsed;
    public bool _ableToWatchReward;
    public string lastVersion;
    public byte rateType;

    public SerializablePlayerData(PlayerData data)
    {
        name = data.GetName();
        number = data.GetNumber();
        energyManager = new SerializableEnergyManager(data.GetEnergy());

        coins = data.GetCoins();
        diamonds = data.GetDiamonds();
        actualReward = data.GetActualReward();
        equipacionEquipo = data.GetEquipacionEquipo();
        // Picks the ProtectedInt overload, so the save holds a new outer list around the same
        // inner lists.
        data.GetTotalStars(out totalStars);

        unlockedEquipation = new SerializableUnlockedEquipation(data.GetUnlockedEquipations());
        currentEquipation = new SerializableEquipation(data.GetCurrentEquipation());
        lastDate = new SerializableDate(data.GetLastDate());
        dailyMissions = new SerializableDailyMissions(data.GetDailyMissions());
        inventory = new SerializableInventory(data.GetInventory());
        NoAds = data.GetNoAds();
        gotDailyReward = data.GetGotDailyReward();
        newEquipations = data.GetNewEquipations();
        tries = data.GetTries();

        // Stores the combined result of the flag and the 6-ad limit, so a save taken after 6 ads
        // stores false and loads with the offer off.
        _ableToWatchReward = data.IsAbleToWatchRewards();
        rewardedAdsUsed = data.GetAdsUsed();

        lastRateDate = new SerializableDate(data.GetLastRateDate());
        lastVersion = data.GetLastVersion();
        rateType = data.GetRateType();
    }
    public PlayerData ToPlayerData()
    {
        return new PlayerData(this);
    }

    public override string ToString()
    {
        return ToPlayerData().ToString();
    }
}
/// <summary>
/// Both _value and _secret are serialized, so a saved value keeps its pair and reads back
/// correctly.
/// </summary>
[Serializable]
public struct ProtectedInt : IDisposable, IEquatable<ProtectedInt>, IFormattable
{
    [SerializeField][HideInInspector]
    int _value;
    [SerializeField][HideInInspector]
    int _secret;

    /// <summary>
    /// Each value gets its own secret from a new System.Random, and only value XOR secret is
    /// stored: 5 with secret 3 is kept as 6 and read back as 6 ^ 3 = 5.
    /// </summary>
    internal ProtectedInt(int value = 0)
    {
        var sRandom = new System.Random();
        _secret = sRandom.Next();// secret is a random non-negative int
        _value = value ^ _secret;
    }

    /// <summary>
    /// Rebuilds a value from an already XOR-ed pair as stored, without encrypting again.
    /// </summary>
    internal ProtectedInt(int endrypted_value, int secret)
    {
        _secret = secret;
        _value = endrypted_value;
    }

    public int Value
    {
        get { return _value ^ _secret; }
        // Setting keeps the current secret and re-encrypts the new value with it.
        set { _value = value ^ _secret; }
    }

    public void Dispose()
    {
        // After this both halves are 0, so Value reads 0.
        _secret = 0;
        _value = 0;
    }

    public override string ToString()
    {
        return Value.ToString();
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return Value.ToString(format, formatProvider);
    }

    public string ToString(string format)
    {
        return Value.ToString(format);
    }

    public override int GetHashCode()
    {
        // Hashes the decrypted value, so equal numbers under different secrets hash alike,
        // matching Equals.
        return Value.GetHashCode();
    }


    public override bool Equals(object obj)
    {
        
        if (obj is ProtectedInt)
        {
            var newPInt = (ProtectedInt)obj;
            // Moves the other value under this secret before comparing: 5 stored with secret 3 is
            // 6, with secret 9 is 12, and 12 ^ 9 ^ 3 = 6, so the two are equal.
            return this._value == (newPInt._value ^ newPInt._secret ^ this._secret);
        }

        // compare with the encrypted integer value directly, rather than decrypting first.
        if (obj is int)
        {
            int comparer = (int)obj;
            return this._value == (comparer ^ this._secret);
        }

        // Other integer types are compared on the decrypted value widened to long, so a long 5 and
        // a byte 5 both equal a ProtectedInt holding 5.
        if (obj is long) return (this.Value == (long)obj);
        if (obj is ulong) return (this.Value == (long)(ulong)obj);
        if (obj is uint) return (this.Value == (long)(ulong)(uint)obj);
        if (obj is byte) return (this.Value == (long)(byte)obj);
        if (obj is short) return (this.Value == (long)(short)obj);
        if (obj is ushort) return (this.Value == (long)(ushort)obj);

        // ValueType.Equals returns false for an object of another type, so float or double
        // arguments never match.
        return base.Equals(obj);
    }

    bool IEquatable<ProtectedInt>.Equals(ProtectedInt v)
    {
        // this fixes potential problems with comparison when the secret differs using this == v._value ^ v._secret has problems comparing equal values
        return this._value == (v._value ^ v._secret ^ this._secret);
    }

    public static bool operator ==(ProtectedInt val1, ProtectedInt val2)
    {
        // Resolves to Equals(object), which boxes val2 and takes its ProtectedInt branch.
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedInt val1, ProtectedInt val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(ProtectedInt val1, int val2)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(ProtectedInt val1, int val2)
    {
        return !val1.Equals(val2);
    }

    public static bool operator ==(int val2, ProtectedInt val1)
    {
        return val1.Equals(val2);
    }

    public static bool operator !=(int val2, ProtectedInt val1)
    {
        return !val1.Equals(val2);
    }

    public static ProtectedInt operator +(ProtectedInt f1, ProtectedInt f2)
    {
        // Arithmetic decrypts both sides, computes on plain ints and wraps the result under a
        // fresh secret.
        return new ProtectedInt(f1.Value + f2.Value);
    }

    public static ProtectedInt operator -(ProtectedInt f1, ProtectedInt f2)
    {
        return new ProtectedInt(f1.Value - f2.Value);
    }

    public static bool operator >(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value > f2.Value);
    }

    public static bool operator <(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value < f2.Value);
    }

    public static bool operator <=(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value <= f2.Value);
    }

    public static bool operator >=(ProtectedInt f1, ProtectedInt f2)
    {
        return (f1.Value >= f2.Value);
    }

    public static ProtectedInt operator ++(ProtectedInt d)
    {
        // Returns a new value under a new secret through the int conversion; the operand is not
        // changed in place, and x++ assigns the result back.
        return (ProtectedInt)(d.Value + 1);
    }

    public static ProtectedInt operator --(ProtectedInt d)
    {
        return (ProtectedInt)(d.Value - 1);
    }

    public static implicit operator int(ProtectedInt d)
    {
        return d.Value;
    }

    public static implicit operator ProtectedInt(int d)
    {
        // Every int-to-ProtectedInt conversion, including plain assignments such as coins = 0,
        // creates a new System.Random and secret.
        return new ProtectedInt(d);
    }
}
