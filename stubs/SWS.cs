// Stand-in for Simple Waypoint System (SWS): paths kept by name, and navMove, which walks a path by giving its
// NavMeshAgent the next waypoint (nothing is simulated: whatever moves the object makes it reach a waypoint).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

namespace SWS
{
    public class WaypointManager : MonoBehaviour
    {
        public static readonly Dictionary<string, PathManager> Paths = new Dictionary<string, PathManager>();

        // The path registered under that name, or null. No caller depends on the flag (the scripts pass true for
        // path "0" in a race and false for the tutorial's last path), so it is ignored.
        public static PathManager getPath(string pathName = "0", bool flag = false)
        {
            return Paths.TryGetValue(pathName, out PathManager path) && path ? path : null;
        }
    }

    public class PathManager : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];

        void Awake()
        {
            // Paths of a world that was emptied without destroying them one by one are dropped first.
            foreach (string name in WaypointManager.Paths.Where(p => !p.Value).Select(p => p.Key).ToList())
            {
                WaypointManager.Paths.Remove(name);
            }
            WaypointManager.Paths[gameObject.name] = this;
        }

        void OnDestroy()
        {
            if (WaypointManager.Paths.TryGetValue(gameObject.name, out PathManager path) && ReferenceEquals(path, this))
            {
                WaypointManager.Paths.Remove(gameObject.name);
            }
        }

        public Vector3[] GetPathPoints()
        {
            var points = new Vector3[waypoints.Length];
            for (int i = 0; i < points.Length; i++) points[i] = waypoints[i].position;
            return points;
        }
    }

    public class navMove : MonoBehaviour
    {
        // How near the agent's stopping distance counts as reaching a waypoint.
        const float Margin = 0.5f;

        public PathManager pathContainer;
        public int startPoint;
        // Kept as set: the agent always heads for startPoint first, then on along the path.
        public bool moveToPath;
        int currentPoint;
        bool moving;

        public void SetPath(PathManager newPath)
        {
            pathContainer = newPath;
            currentPoint = startPoint;
            moving = true;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.isStopped = false;
            agent.destination = pathContainer.waypoints[currentPoint].position;
        }

        public void Stop() => moving = false;

        void Update()
        {
            if (!moving || !pathContainer) return;
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            if (agent.remainingDistance < agent.stoppingDistance + Margin)
            {
                currentPoint = (currentPoint + 1) % pathContainer.waypoints.Length;
                agent.destination = pathContainer.waypoints[currentPoint].position;
            }
        }
    }
}
