/*
 * Every time seconds, sets the object's z rotation to a random whole angle from 0 to 89 degrees,
 * then starts the wait again.
 */
using UnityEngine;
using System.Collections;


public class RandomRotationAfter : MonoBehaviour
{
    public int time = 10;
    void Start()
    {
        StartCoroutine(WaitForRotation());
    }

    IEnumerator WaitForRotation()
    {
        yield return new WaitForSeconds(time);
        transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 90));
        StartCoroutine(WaitForRotation()); //Loop
    }
}
