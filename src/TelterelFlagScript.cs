using UnityEngine;

public class TelterelFlagScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    
    }


    /// <summary>
    /// Tells whatever entered that it touched the flag; objects without a handler are ignored.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        other.gameObject.SendMessage("triggeredFlag", SendMessageOptions.DontRequireReceiver);
    }

}
