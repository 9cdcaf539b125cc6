/*
 * Turns taps on a scene character into results for the reaction-time game. On each tap it compares
 * its objectIndex with ReactionTimeGameController.circledIcon, which IconManager sets while an
 * icon is inside the circle and resets to -1 when it leaves. A match sets the static tapped flags
 * and index and plays a reaction. The reaction depends on which animation controller sits on the
 * same object: the goat gets a state change and its own clip, and the other characters get a state
 * change plus a delayed milk particle and sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainCharacterManager : MonoBehaviour
{
    public new int objectIndex;
    public GameObject MilkParticle;
    public Transform MilkPosition;
    private InputController inputController;
    private GoatAnimationStateController goatAnimStateController;
    private HeidiAnimationStateController heidiAnimStateController;
    private GrandPaAnimationStateController grandPaAnimStateController;
    private PeterAnimationStateController peterAnimStateController;
    public GameObject objectWithRenderer;
    public bool isGoatsGame=true; //Is this a Goat minigame?
    public int goatClipIndexInAudioMixer;
    private AudioMixer audioMixer;

    private GameManager gameManager;
    private shaderGlow glow;

    // Use this for initialization
    void Start()
    {
        // MilkParticle also serves as the template copied in PlayMilkingSFX, so it is switched on
        // here.
        if (MilkParticle)
        {
            MilkParticle.SetActive(true);
        }
        inputController = GameObject.FindGameObjectWithTag("InputController").GetComponent<InputController>();
        goatAnimStateController=gameObject.GetComponent<GoatAnimationStateController>();
        heidiAnimStateController = gameObject.GetComponent<HeidiAnimationStateController>();
        peterAnimStateController = gameObject.GetComponent<PeterAnimationStateController>();
        grandPaAnimStateController = gameObject.GetComponent<GrandPaAnimationStateController>();
        if (objectWithRenderer == null)
        {
            // With no renderer object assigned, the first SkinnedMeshRenderer child becomes the
            // tap target.
            objectWithRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>().gameObject;
        }
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
        glow = gameObject.GetComponent<shaderGlow>();
    }

    // Update is called once per frame
    void Update()
    {
        // Taps are ignored outside an active reaction round and while the game is paused.
        if (!ReactionTimeGameController.Active)
            return;

        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
            return;

        if (inputController.OnTapped(objectWithRenderer))
        {
            // A tap counts as correct only while this character's icon is the one in the circle;
            // any other tap is reported as wrong.
            if (ReactionTimeGameController.circledIcon == objectIndex) //if the current goat is intersecting
            {
                ReactionTimeGameController.objectTappedIndex = objectIndex;
                ReactionTimeGameController.objectTapped = true;
                CorrectTap();
            }
            else
            {
                ReactionTimeGameController.wrongObjectTapped = true;
            }
        }

    }

    private void CorrectTap()
    {
        // The first controller found wins, in the order goat, Heidi, Peter, GrandPa.
        if (goatAnimStateController)
        {
            // The goat's SetState casts 4 through its pose: a standing goat walks, while in a
            // sitting goat 4 selects Sleeping.
            goatAnimStateController.SetState(4, false); //4 is for walking
            audioMixer.PlaySfx(goatClipIndexInAudioMixer);
        }
        else if (heidiAnimStateController)
        {
            // Heidi's SetState maps 1 to Milking only when milking is set; standing gives ThumbsUp
            // and sitting gives Looking.
            heidiAnimStateController.SetState(1, false); //1 is for milking
            StartCoroutine(PlayMilkingSFX()); //SND_Milking played at 0.5s in the animation
        }
        else if (peterAnimStateController)
        {
            peterAnimStateController.SetState(1, false); //1 is for milking
            StartCoroutine(PlayMilkingSFX());
        }
        else if (grandPaAnimStateController)
        {
            // For GrandPa, 1 is Milking when milking, Looking when standing and Waving when
            // sitting.
            grandPaAnimStateController.SetState(1, false); //1 is for milking
            StartCoroutine(PlayMilkingSFX());
        }
    }

    IEnumerator PlayMilkingSFX()
    {
        yield return new WaitForSeconds(0.5f);
        if (MilkParticle)
        {
            // Each correct tap spawns a new copy at MilkPosition, using its position and rotation.
            Instantiate(MilkParticle, MilkPosition.position, MilkPosition.rotation);
        }
        audioMixer.PlaySfx(20);
    }

    public void SetGlow(bool on)
    {
        if (on)
        {
            glow.lightOn();
        }else
        {
            glow.lightOff();
        }
    }
    

}
