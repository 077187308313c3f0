/*
 * Turns a world-space canvas to face the camera assigned to it.
 */
using UnityEngine;
public class CanvasLookAt : MonoBehaviour
{

    #region Private Field

    private Canvas canvas;

    #endregion


    #region MonoBehavior Methods

    // Use this for initialization
    void Start()
    {
        canvas = GetComponent<Canvas>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This runs in LateUpdate so that the camera has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        if (canvas.worldCamera != null)
        {
            // The forward axis points from the camera to the canvas, so the canvas front faces the
            // viewer. Nothing happens while no camera is assigned.
            transform.rotation = Quaternion.LookRotation(transform.position - canvas.worldCamera.transform.position);
        }
    }

    #endregion


}
