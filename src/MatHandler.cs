using UnityEngine;

/// <summary>
/// Holds the material that a bike's or rider's skin texture goes on.
/// </summary>
public class MatHandler : MonoBehaviour
{
    public Material MyMaterials;
}
