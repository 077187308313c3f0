// Stand-in for the Greyman Off-Screen Indicator asset: it keeps the targets it is told to track, with the
// indicator style chosen for each, instead of drawing arrows at the screen's edge.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    // One indicator style, as the scene configures it.
    [Serializable]
    public class Indicator
    {
        public string name;
    }

    public class OffScreenIndicator : MonoBehaviour
    {
        public static OffScreenIndicator instance;

        public Indicator[] indicators = new Indicator[0];
        public GameObject canvas;
        // Tracked target -> index into indicators.
        public readonly Dictionary<Transform, int> targets = new Dictionary<Transform, int>();

        void Awake() => instance = this;

        public void AddIndicator(Transform target, int indicatorID) => targets[target] = indicatorID;

        public void RemoveIndicator(Transform target) => targets.Remove(target);
    }
}
