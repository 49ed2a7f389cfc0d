/*
 * Copies the camera image to the output unchanged, also in edit mode.
 */
using UnityEngine;
[ExecuteInEditMode]
public class testeffect : MonoBehaviour
{
    private void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        Graphics.Blit(src, dest);
    }
}
