/*
 * Scrolls the first material's main texture each frame by adding Animationspeed times frame time
 * to an accumulated offset, applied only while the renderer is enabled.
 */
using UnityEngine;

public class Animationtexture : MonoBehaviour
{
    public Vector2 Animationspeed = new Vector2(-0.5f, 0.0f);
    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        uvOffset += (Animationspeed* Time.deltaTime);

        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[0].SetTextureOffset("_MainTex", uvOffset);
        }
    }
}
