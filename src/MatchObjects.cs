/*
 * Lets the player drag this object and drop it on the house. The static DragStart and DragObject
 * are shared by every instance, so only one object can claim a drag at a time. If the release
 * point falls inside the house's screen rect, Sleep is sent to this object and the object stops
 * responding. Otherwise it returns to its starting position, and either the parent's PlayWrong
 * runs or a sound plays. Nothing happens until the controller's static startGame is set, or while
 * the game is paused.
 */
using UnityEngine;

public class MatchObjects : MonoBehaviour
{
    public GameObject dragSprite, house;
    private bool Active = true;
    private InputController inputController;
    /// <summary>
    /// Shared across instances and holds the sprite that last claimed a drag.
    /// </summary>
    private static GameObject DragObject;
    private bool dragging;
    /// <summary>
    /// Static so that one instance's drag blocks the others until release clears it.
    /// </summary>
    private static bool DragStart = false;
    private Vector3 initialPosition;
    private AudioMixer audioMixer;
    private HoverMe hoverMe;

    private bool isTutorialPlaying;
    private GameManager gameManager;

    public GameObject DraggingEffect;
    public GameObject PlacingEffect;

    void Start()
    {
        inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
        dragging = false;
        Active = true;
        hoverMe = gameObject.GetComponent<HoverMe>();
        initialPosition = transform.position;
        isTutorialPlaying = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Active || !GoodnightGamecontroller.startGame)
        {
            return;
        }
       
        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
        {
            return;
        }

        // A new drag is claimed only when no other instance holds DragStart.
        if (inputController.IsDragging(dragSprite) && !DragStart)
        {
            Active = true;
            DragStart = true;
            dragging = true;
            DragObject = dragSprite.gameObject;
        }

        if (DragStart && inputController.IsDown && dragging)
        {
            Vector3 localPos = inputController.WorldPosition;
            // Keeps this object's own z so that only x and y follow the pointer.
            localPos.z = gameObject.transform.position.z;
            gameObject.transform.position = localPos;

            if(hoverMe)
            {
                // HoverMe stays off while dragging and is turned back on only after a missed drop.
                hoverMe.enabled = false;
            }
        }

        if (DragStart && inputController.InputUp && dragging)
        {
            DragStart = false;
            dragging = false;
            CheckOnHome();
        }

        // Only the instance whose sprite last claimed the drag updates its effect. The effect
        // follows DragObject while dragging and is hidden after release.
        if (DragObject == dragSprite)
        {
            EnableDraggingEffect(dragging);
        }
    }

    private void CheckOnHome()
    {
        // The house's screen rect is tested against the release point, not against this object's
        // position.
        Rect houseRect = inputController.GetScreenRect(house);

        if (houseRect.Contains(inputController.InputPosition))
        {
            Active = false;
            // Without options, Unity reports an error if no component on this object has a Sleep
            // method. The parent messages below use DontRequireReceiver instead.
            gameObject.SendMessage("Sleep", !isTutorialPlaying);
            audioMixer.PlaySfx(13);

            if (isTutorialPlaying)
            {
                // This runs only while isTutorialPlaying is true. The flag is cleared right after,
                // so the stop is sent once per object.
                transform.parent.SendMessage("StopTutorial", SendMessageOptions.DontRequireReceiver);
            }

            isTutorialPlaying = false;
        }
        else
        {
            if (isTutorialPlaying)
            {
                transform.parent.SendMessage("PlayWrong", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                audioMixer.PlaySfx2(14);
            }

            if (hoverMe)
            {
                hoverMe.enabled = true;
            }

            // Snaps back to the position recorded in Start.
            transform.position = initialPosition;
        }
    }

    private void EnableDraggingEffect(bool isDragging)
    {
        if (!DraggingEffect)
        {
            return;
        }

        if (isDragging)
        {
            if (!DraggingEffect.activeSelf)
            {
                DraggingEffect.SetActive(true);
            }

            DraggingEffect.transform.position = DragObject.transform.position;
        }
        else
        {
            ControllFxEmitters(false);
            DraggingEffect.SetActive(false);
        }
    }

    private void ControllFxEmitters(bool enable)
    {
        ParticleEmitter[] particles = GetComponentsInChildren<ParticleEmitter>();

        foreach (ParticleEmitter particle in particles)
        {
            particle.ClearParticles();
        }
    }  

    public void PlayWalla()
    {

    }
}
