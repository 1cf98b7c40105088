// An event of the match queue (MatchSimulation), sorted by minute.
public interface IEvent
{
    int Minute { get; set; }

    void PlayEvent();

    SCENE_MODE GetEventMode();
}
