/// <summary>
/// States of a computer rider; Idle is the default its state loop starts from.
/// </summary>
public enum AIState
{
    Idle,
    Waypoints,
    ChasingPlayer,
    ChasingFlag,
    ScoringGoal,
    Dead
}
