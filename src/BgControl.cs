/*
 * Places a background layer in depth from its LayerIndex and scales it. It can also scroll the
 * shared material's texture offset for parallax and shrink an oversized texture to fit the screen.
 * Awake applies the scale and, in a built player with Resize set, downsizes the texture. In the
 * editor outside play mode, Update keeps reapplying scale and BaseTexture so inspector edits show
 * at once. LateUpdate scrolls only once a Player-tagged object exists; StartParallax,
 * PauseParallax and StopParallax switch the scroll on and off. All writes go to sharedMaterial, so
 * every renderer sharing that material sees the same offset and texture.
 */
using UnityEngine;


/// <summary>
/// Lets Update run in the editor outside play mode, which the editor-only branch in Update relies
/// on.
/// </summary>
[ExecuteInEditMode]
public class BgControl : MonoBehaviour
{
    public Texture2D BaseTexture;
    public int LayerIndex = 0;
    public Vector2 ParallaxSpeed;
    public bool ParralaxActiveAtStart = false;
    public int BgOrientation;
    public int TextureWidth;
    public int TextureHeight;
    public float ScaleFactor = 1.0f;
    public Vector2 ScaleRatio = new Vector2(1.0f,1.0f);
    public bool Resize;
    public int MinimumReductionWidth = 512;
    public int MinimumReductionHeight = 512;

    /// <summary>
    /// Offset read from the material in Start; an axis whose speed is zero is pinned to this value.
    /// </summary>
    Vector2 ParralaxAct = new Vector2(0, 0);
    Vector2 ParralaxOffset = new Vector2(0, 0);
    Vector3 PixelScale;
    Vector3 InitScale;
    GameObject m_player;
    Vector2 EmptyV2 = new Vector2(0, 0);
    
    void Awake()
    {
        ScaleMe();

        // In the editor the texture is never resized; only a player build does it.
        if (Resize && !Application.isEditor)
        {
            ResizeTexture();
        }
    }

    // Use this for initialization
    void Start()
    {
        m_player = GameObject.FindGameObjectWithTag("Player");
        ParralaxAct = GetComponent<Renderer>().sharedMaterial.mainTextureOffset;
    }



    // Update is called once per frame
    void Update()
    {
        // Only in the editor outside play mode: keeps depth and scale in step with inspector edits
        // and pushes BaseTexture onto the shared material.
        if (Application.isEditor && !Application.isPlaying)
        {
            ScaleMe();
            if (BaseTexture) 
                GetComponent<Renderer>().sharedMaterial.mainTexture = BaseTexture;
        }
    }


    void LateUpdate() 
    {
        if (m_player == null)
        {
            // Without a Player-tagged object nothing scrolls that frame, and the lookup is retried
            // on every later frame until one appears.
            if (!AssignPlayer()) return;
        }

        // Scrolling needs the flag, play mode and a non-zero speed on at least one axis.
        if (ParralaxActiveAtStart && Application.isPlaying && ParallaxSpeed != EmptyV2)
        {
            float actX = 1.0f;
            float actY = 1.0f;
            if (ParallaxSpeed.x == 0) ParralaxOffset.x = ParralaxAct.x;
            else
            {
                ParralaxOffset.x += ParallaxSpeed.x * actX * Time.deltaTime;
            }
            if (ParallaxSpeed.y == 0) ParralaxOffset.y = ParralaxAct.y;
            else
            {
                ParralaxOffset.y += ParallaxSpeed.y * actY * Time.deltaTime;
            }

            // The % operator keeps each axis within (-1, 1) and keeps its sign, for example 1.25
            // becomes 0.25 and -1.25 becomes -0.25. With a repeating texture these offsets look
            // the same.
            ParralaxOffset.x = ParralaxOffset.x % 1;
            ParralaxOffset.y = ParralaxOffset.y % 1;

            GetComponent<Renderer>().sharedMaterial.mainTextureOffset = ParralaxOffset; 
            
        }

    }

    private bool AssignPlayer()
    {
        m_player = GameObject.FindWithTag("Player");
        if (m_player == null) return false;
        return true;
    }

    public void StartParallax() { ParralaxActiveAtStart = true; }
    public void StopParallax()
    {

        // Unlike PauseParallax, this also resets the offset on the shared material to zero.
        ParralaxActiveAtStart = false; ParralaxOffset = new Vector2(0, 0);
        GetComponent<Renderer>().sharedMaterial.mainTextureOffset = ParralaxOffset;
    }
    public void PauseParallax() { ParralaxActiveAtStart = false; }





    public void ScaleMe()
    {
        // A negative factor is replaced by 1; zero passes through and gives zero x and y scale.
        if (ScaleFactor < 0) ScaleFactor = 1;

        // Each LayerIndex step moves the layer 0.01 units toward negative z, for example
        // LayerIndex 25 gives z = -0.25.
        float DepthConverted = (LayerIndex / 100.0f) * -1f;
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, DepthConverted);


        // Depth is set even without a material; scale is applied only when the material has a
        // texture.
        if (!GetComponent<Renderer>().sharedMaterial) return;

        if (GetComponent<Renderer>().sharedMaterial.mainTexture)
        {
            transform.localScale = new Vector3(ScaleRatio.x * ScaleFactor, ScaleRatio.y * ScaleFactor, 1);
        }


    }


    private void ResizeTexture()
    {
        if (GetComponent<Renderer>().sharedMaterial.mainTexture == null) return;

        if (MinimumReductionHeight <= 0) MinimumReductionHeight = 512;
        if (MinimumReductionWidth <= 0) MinimumReductionWidth = 512;

        // The target is three quarters of the screen, for example 1920x1080 gives 1440x810; a
        // texture within both bounds is left alone.
        int bgWidth = Mathf.RoundToInt(Screen.width * 0.75f);
        int bgHeight = Mathf.RoundToInt(Screen.height * 0.75f);

        if (GetComponent<Renderer>().sharedMaterial.mainTexture.width <= bgWidth
            && GetComponent<Renderer>().sharedMaterial.mainTexture.height <= bgHeight)
        {
            return;
        }

        // The renderer is hidden while the copy is scaled, and every exit after this point shows
        // it again.
        GetComponent<Renderer>().enabled = false;
        // Instantiate makes a copy, so the scaling works on the copy and the original texture
        // object is untouched.
        Texture2D newTexture = (Texture2D)Instantiate(GetComponent<Renderer>().sharedMaterial.mainTexture);
        int width = 0;
        int height = 0;

        // The longer side sets the size and the other follows the aspect ratio with integer
        // division. For example, a 4096x2048 texture on a 1920x1080 screen gets width 1440 and
        // height 1440*2048/4096 = 720.
        if (newTexture.width > newTexture.height)
        {

            width = bgWidth;

            if (width < MinimumReductionWidth)
            {
                width = MinimumReductionWidth;
            }
            height = (width * newTexture.height) / newTexture.width;
        }
        else
        {
            height = bgHeight;
            if (height < MinimumReductionHeight)
            {
                height = MinimumReductionHeight;
            }

            width = (height * newTexture.width) / newTexture.height;
        }

        width = Mathf.RoundToInt(width);
        height = Mathf.RoundToInt(height);



        // If either side would not get smaller, the original stays. For example, on a 640x480
        // screen a 400x500 texture has its height raised to the 512 minimum, which is not smaller
        // than 500, so nothing changes.
        if (width >= newTexture.width || height >= newTexture.height)
        {
            GetComponent<Renderer>().enabled = true;
            return; //we don't want to enlarge image
        }

        // Resize
        if (newTexture.filterMode == FilterMode.Point)
        {
            TextureScaleCS.Point(newTexture, width, height);
        }

        if (newTexture.filterMode == FilterMode.Bilinear)
        {
            
            TextureScaleCS.Bilinear(newTexture, width, height);
        }

        // The copy replaces the texture on the shared material, so every renderer using that
        // material shows it.
        GetComponent<Renderer>().sharedMaterial.mainTexture = newTexture;
        GetComponent<Renderer>().enabled = true;
    }
}
