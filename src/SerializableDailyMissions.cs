/*
 * Holds a DailyMissions' mission list and swap flag in serializable fields, and rebuilds a
 * DailyMissions from them.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableDailyMissions
{
    public List<Missions> missions;
    public bool canChangeMission;

    public SerializableDailyMissions(DailyMissions dailyMissions)
    {
        // Copies the list but not its Missions, so later progress on those objects shows here too.
        missions = new List<Missions>(dailyMissions.GetMissions());
        canChangeMission = dailyMissions.GetCanChangeMission();
    }

    public DailyMissions ToDailyMissions()
    {
        // The copy gets a list of the right Capacity again.
        return new DailyMissions(missions, canChangeMission);
    }
}
