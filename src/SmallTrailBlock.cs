using UnityEngine;

/// <summary>
/// Holds a TelterelAiVehicle reference for one trail block.
/// </summary>
public class SmallTrailBlock : MonoBehaviour
{
    public TelterelAiVehicle telterelAiVehicle;
}
