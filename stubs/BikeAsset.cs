// Stand-in for the bike-physics asset (BikeControl, BikeCamera, BikeAnimation): the fields the scripts set and
// read, and the calls that stop the bike, mute it and make the rider die; no physics.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BikeControl : MonoBehaviour
{
    [Serializable]
    public class BikeSetting
    {
        public List<Transform> cameraSwitchView = new List<Transform>();
    }

    public float speed;
    public float powerShift;
    public float maxPowerShiftValue = 100;
    public bool isGamePlaying;
    public bool soundOff;
    public Text slipText;
    public BikeAnimation bikeAnimation;
    public BikeSetting bikeSetting = new BikeSetting();

    public void DisableBikeControls() => isGamePlaying = false;

    public void TurnOffSound() => soundOff = true;
}

public class BikeCamera : MonoBehaviour
{
    public Transform target;
    public Transform BikerMan;
    public GameObject slowMoToFollow;
    public BikeControl bikeScript;
    public List<Transform> cameraSwitchView = new List<Transform>();
}

public class BikeAnimation : MonoBehaviour
{
    public bool isDead;

    public void makeDie() => isDead = true;
}
