/*
 * Starts loading another level when this object is tapped. The tap counts only if the game isn't
 * paused, the sprite is fully opaque, goodnight isn't locked, no AnimationTrigger tap is pending,
 * and this object hasn't been tapped yet. Loader is shown first, then a coroutine loads the level
 * asynchronously.
 */
using System.Collections;
using UnityEngine;

public class GoodNightTrigger : MonoBehaviour
{
    private InputController inputController;
    public GameObject Loader;
    private SpriteRenderer spRenderer;
    private GameManager gameManager;
    /// <summary>
    /// Set on the first accepted tap so that later taps can't start a second load.
    /// </summary>
    private bool isAlreadyTapped = false;

    // Use this for initialization
    void Start()
    {
        inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
        spRenderer = gameObject.GetComponent<SpriteRenderer>();
        isAlreadyTapped = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
        {
            return;
        }

        if (inputController.OnTapped(gameObject))
        {
            if (spRenderer.color.a == 1.0F && 
                !GameManager.Instance.isGoodnightLocked && 
                !AnimationTrigger._IsTapped && 
                !isAlreadyTapped)
            {
                isAlreadyTapped = true;
                StartCoroutine("LoadNightGame");
            }
        }
    }

    private IEnumerator LoadNightGame()
    {
        Loader.SetActive(true);
        AsyncOperation async = GameManager.Instance.LoadLevelAsync(20);
        yield return async;
    }
}
