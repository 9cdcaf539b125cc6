/*
 * Scrolls a texture on one of the object's materials by adding up a UV offset at uvAnimationRate
 * units per second and writing it to the texture property named by textureName in LateUpdate.
 */
using UnityEngine;


public class ScrollBehaviour : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;

    /// <summary>
    /// Apply scroll texture FX to the object's texture.
    /// </summary>
    void LateUpdate() 
    {
        // The offset keeps growing while the renderer is disabled, so when the renderer is enabled
        // again the scroll continues from where the elapsed time has taken it.
        uvOffset += ( uvAnimationRate * Time.deltaTime );
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
        }
    }
}
