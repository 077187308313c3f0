// Stand-in for Unity's navigation: no path finding; the agent keeps the values the scripts set
// (SWS.navMove gives it its waypoints), and NavMesh keeps the baked data added until it is removed.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 destination { get; set; }
        public bool isStopped { get; set; }

        /// <summary>The agent counts as placed on the mesh while it is enabled and its object active.</summary>
        public bool isOnNavMesh => isActiveAndEnabled;

        public float remainingDistance => Vector3.Distance(transform.position, destination);
    }

    public static class NavMesh
    {
        /// <summary>The baked data added and not yet removed (the engine's reset clears it).</summary>
        public static readonly System.Collections.Generic.List<NavMeshData> data = new System.Collections.Generic.List<NavMeshData>();

        public static NavMeshDataInstance AddNavMeshData(NavMeshData navMeshData, Vector3 position, Quaternion rotation)
        {
            data.Add(navMeshData);
            return new NavMeshDataInstance { navMeshData = navMeshData };
        }
    }

    public sealed class NavMeshData : Object
    {
    }

    public struct NavMeshDataInstance
    {
        internal NavMeshData navMeshData;

        public void Remove() => NavMesh.data.Remove(navMeshData);
    }
}
