// Stand-in for the UGUI MiniMap asset (bl_MiniMap): it only holds the object the map follows.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}
