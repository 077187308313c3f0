using UnityEngine;

/// <summary>
/// Marks a trail collider block.
/// </summary>
public class TrailCollider : MonoBehaviour
{
}
