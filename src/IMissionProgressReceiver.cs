/// <summary>
/// Receives mission progress notices and mission completion notices, the latter with a flag saying
/// whether the mission was skipped.
/// </summary>
public interface IMissionProgressReceiver
{
    void MissionCompleted(Mission mission, bool isSkip);

    void MissionProgress(Mission mission, bool reportProgress);
}
