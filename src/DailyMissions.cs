using System;
using System.Collections.Generic;
using UnityEngine;

// The player's daily mission slots. Missions are kept packed at the front of the list, whose
// Capacity is the slot count (DailyManager reads Capacity - Count as the empty slots).
public class DailyMissions
{
    private const int MaxMissions = 2;

    private List<Missions> _missions;
    // One swap a day; DailyManager sets it back on a new day.
    private bool _canChangeMission;

    // The game already raises these events; they advance the current player's missions.
    static DailyMissions()
    {
        PointsManager.onParada += parada =>
        {
            if (parada == PARADA.GOOD || parada == PARADA.PERFECT)
                Advance(MISSIONS_TYPE.SAVES, 1);
        };
        LevelManager.onCalculateStars += stars => Advance(MISSIONS_TYPE.STARS, stars);
        AbrirBolsa.onOpenBag += () => Advance(MISSIONS_TYPE.OPEN_BAGS, 1);
    }

    public DailyMissions()
    {
        _missions = new List<Missions>(MaxMissions);
        _canChangeMission = true;
    }

    internal DailyMissions(List<Missions> missions, bool canChangeMission)
    {
        _missions = new List<Missions>(MaxMissions);
        if (missions != null)
            _missions.AddRange(missions);
        _canChangeMission = canChangeMission;
    }

    private static void Advance(MISSIONS_TYPE tipo, int quantity)
    {
        if (GameManager.Instance == null || GameManager.Instance.player is null)
            return;
        foreach (Missions m in GameManager.Instance.player.GetDailyMissions()._missions)
            m.Advance(tipo, quantity);
    }

    public bool IsFull()
    {
        return _missions.Count >= MaxMissions;
    }

    public Missions AddMission()
    {
        return AddMission(_missions.Count);
    }

    // Fills the empty slot shown at index (the list stays packed, so it goes at most at the end).
    public Missions AddMission(int index)
    {
        if (IsFull())
            return _missions[Slot(index)];
        Missions m = new Missions();
        _missions.Insert(Math.Clamp(index, 0, _missions.Count), m);
        return m;
    }

    public void AddMissionsUntilFull()
    {
        while (!IsFull())
            AddMission();
    }

    public void SetCanChangeMission(bool v) { _canChangeMission = v; }
    public bool GetCanChangeMission() { return _canChangeMission; }

    public bool IsAnyMissionComplete()
    {
        return _missions.Exists(m => m.IsCompleted());
    }

    public List<Missions> GetMissions() { return _missions; }

    public int GetMaxMissions() { return MaxMissions; }

    /// <summary>
    /// Pays a completed mission once and frees its slot.
    /// </summary>
    public void CompleteMission(int index, Vector3 rewardPosition)
    {
        if (_missions.Count == 0)
            return;
        Missions m = _missions[Slot(index)];
        if (!m.IsCompleted())
            return;
        _missions.Remove(m);
        m.GiveReward(rewardPosition);
    }

    // Swaps the mission at index for one of another type; uses up the day's swap.
    public Missions ChangeMission(int index)
    {
        int slot = Slot(index);
        Missions m = new Missions(_missions[slot].GetTipo());
        _missions[slot] = m;
        _canChangeMission = false;
        return m;
    }

    // A slot shown after a claimed one moved down in the packed list.
    private int Slot(int index)
    {
        return Math.Clamp(index, 0, _missions.Count - 1);
    }

    public override string ToString()
    {
        string s = "Missions (can change: " + _canChangeMission + ")";
        foreach (Missions m in _missions)
            s += "\n" + m;
        return s;
    }
}
