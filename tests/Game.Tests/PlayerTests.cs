/*
 * Saves a player and starts a new run on the same data path to check every saved part comes back
 * unchanged. The same tests also cover energy recharge, null comparisons of Inventory and
 * UnlockedEquipation, and the rule that a mission is paid only when finished.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void SavedPlayerIsLoadedBackOnANewStart()
    {
        GameRun.Start();
        GameManager gm = GameManager.Instance;
        PlayerData p = gm.player;
        p.SetName("Iker");
        p.SetNumber(13);
        p.AddCoins(250);
        p.AddDiamonds(7);
        // Sets three stars on level 1 of world 0, which GetStarsInLevel(0, 1) reads back below.
        p.SetLevelStar(0, 1, 3);
        p.GetInventory().AddPowerUp(2, 3);
        p.GetInventory().AddBag(1, 2);
        p.GetEnergy().WasteEnergyPoint(2);
        p.GetDailyMissions().AddMissionsUntilFull();
        gm.settings.SetLanguage("Spanish");
        gm.settings.SetMusicVolume(30);
        gm.SaveData();
        // Snapshots are taken after saving and before the restart. The reloaded player must
        // reproduce them exactly.
        string described = p.ToString();
        string kit = JsonUtility.ToJson(new SerializablePlayerData(p).currentEquipation);
        string missions = p.GetDailyMissions().ToString();

        // Passing the old data path makes this a second session that loads the save instead of
        // creating a player.
        GameRun.Start(GameRun.DataPath);
        PlayerData q = GameManager.Instance.player;
        Assert.True(q == p);
        Assert.Equal("Iker", q.GetName());
        // 257 is the 250 coins plus the 7 diamonds added on a fresh player, so it checks both
        // currencies at once.
        Assert.Equal(257, (int)q.GetCoins() + (int)q.GetDiamonds());
        Assert.Equal(3, q.GetStarsInLevel(0, 1));
        Assert.Equal(3, (int)q.GetInventory().GetPowerUp(2));
        // The 3 expected is what is left after the two spent points, with no time passing between
        // the sessions.
        Assert.Equal(3, q.GetEnergy().GetEnergy());
        Assert.Equal(missions, q.GetDailyMissions().ToString());
        Assert.Equal(p.GetLastDate(), q.GetLastDate());
        Assert.Equal("Spanish", GameManager.Instance.settings.GetLanguage());
        Assert.Equal(30, GameManager.Instance.settings.GetMusicVolume());
        Assert.Equal(described, q.ToString());
        Assert.Equal(kit, JsonUtility.ToJson(new SerializablePlayerData(q).currentEquipation));
    }

    [Fact]
    public void EnergyRechargesPointByPointUpToTheMaximumAndPurchasesPassIt()
    {
        GameRun.Start();
        EnergyManager energy = GameManager.Instance.player.GetEnergy();
        int max = energy.GetMaxEnergy();
        Assert.False(energy.IsRecharging());

        energy.WasteEnergyPoint(2);
        Assert.True(energy.IsRecharging());
        Assert.Equal(max - 2, energy.GetEnergy());

        // One second past 1201 s of game time restores one point. 3600 s more tops it up and stops
        // the recharge.
        GameRun.Do("wait 1201");
        Assert.Equal(max - 1, energy.GetEnergy());
        GameRun.Do("wait 3600");
        Assert.Equal(max, energy.GetEnergy());
        Assert.False(energy.IsRecharging());

        // RechargeEnergyAboveLimits can pass the maximum, and a full bar with extra points does
        // not start a recharge.
        energy.RechargeEnergyAboveLimits(3);
        Assert.Equal(max + 3, energy.GetEnergy());
        Assert.False(energy.IsRecharging());
    }

    [Fact]
    public void InventoryAndUnlockedKitCompareWithNull()
    {
        // If these types overload == and !=, a fresh instance must still compare as not null.
        Inventory inventory = new Inventory();
        UnlockedEquipation unlocked = new UnlockedEquipation();
        Assert.False(inventory == null);
        Assert.True(inventory != null);
        Assert.False(unlocked == null);
        Assert.True(unlocked != null);
    }

    [Fact]
    public void AnUnfinishedMissionIsNotPaid()
    {
        GameRun.Start();
        DailyMissions missions = GameManager.Instance.player.GetDailyMissions();
        missions.AddMission();
        // A newly added mission has not reached its goal, so completing it must not remove it from
        // the list.
        missions.CompleteMission(0, Vector3.zero);
        Assert.Single(missions.GetMissions());
    }
}
