/*
 * Runs the camera's rendered image through effectMat every frame, in the editor as well as at play
 * time. At start it switches itself off when image effects or the material's shader are
 * unsupported.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/ApplyShaderToCamera")]
public class ApplyShaderToCamera : MonoBehaviour
{
    public Camera cam;
    public Material effectMat;

    protected void Start()
    {
        // Disable the image effect if the shader can't
        // run on the users graphics card

        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }
        if (!effectMat.shader.isSupported)
        {
            enabled = false;
            return;
        }
    }

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (source != null)
        {
            // Point filtering with no mipmaps makes the shader sample exact source pixels.
            source.filterMode = FilterMode.Point;
            source.useMipMap = false;

            RenderTexture temp = RenderTexture.GetTemporary(source.width, source.height);

            // Renders into a pooled temporary texture of the source size, then copies it to the
            // destination. The temporary goes back to the pool at once.
            Graphics.Blit(source, temp, effectMat);
            Graphics.Blit(temp, destination);
            RenderTexture.ReleaseTemporary(temp);
        }
    }

}
