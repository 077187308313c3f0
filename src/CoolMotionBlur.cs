/*
 * Runs each rendered camera image through screenMat, in edit mode as well as play mode. Start
 * passes movingCenter to the shader's _Center vector once.
 */
using UnityEngine;


[ExecuteInEditMode]
public class CoolMotionBlur : MonoBehaviour
{
    
    [SerializeField]
    private Material screenMat;
    public Material ScreenMat
    {
        get
        {
            return screenMat;
        }
    }
    [SerializeField]
        private Vector2 movingCenter = new Vector2(0.5f,0.5f);

    private void Start()
    {
        // Set only here, so changing movingCenter later has no effect until Start runs again.
        screenMat.SetVector("_Center", new Vector4(movingCenter.x, movingCenter.y, 0, 0));
    }
    private void OnRenderImage(RenderTexture src, RenderTexture dst)
    {
        Graphics.Blit(src, dst, screenMat);
    }
}
