/*
 * Loops a hand object from the drag sprite to the house while the tutorial runs, and plays an
 * encouragement clip about every 17 seconds. PlayTutorial sets the flag and starts the loop.
 * StopTutorial clears the flag, which ends both the loop and the timer, and hides the hand.
 * PlayWrong plays a sound, waits for it, then plays a second encouragement clip.
 */
using UnityEngine;

public class GoodnightGameTutorial : MonoBehaviour
{
    private bool isTutorialPlaying;

    public GameObject tutorialGO, house, dragSprite;
    private GameManager gameManager;
    /// <summary>
    /// Seconds since the last encouragement clip. It is reset to zero only after passing 17.
    /// </summary>
    private float waitTimer;

    [Header("Audio")]
    public int correctSfxIndexRangeMin;
    public int correctSfxIndexRangeMax, encourage1AudioIndex, encourage3AudioIndex, tutorial3AudioIndex;
    private AudioMixer audioMixer;
    private System.Random random;

    void Start()
    {
        isTutorialPlaying = false;
        random = new System.Random();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
    }

    void Update()
    {
        if (!isTutorialPlaying)
        {
            return;
        }

        // For example, once the count passes 17.0 the clip plays and counting restarts from zero.
        if (waitTimer > 17.0F)
        {
            waitTimer = 0.0F;
            audioMixer.PlaySfx(encourage1AudioIndex);
        }

        waitTimer += Time.deltaTime;
    }

    public void PlayTutorial()
    {
        isTutorialPlaying = true;
        tutorialGO.SetActive(true);
        tutorialGO.transform.position = dragSprite.transform.position;
        StartCoroutine(TutorialAnim());
    }

    private System.Collections.IEnumerator TutorialAnim()
    {
        if (!isTutorialPlaying)
        {
            yield break;
        }

        while (isTutorialPlaying)
        {
            var tutHandMoveSpeed = 0.2F;
            // MoveTowards works on Vector2, so each step moves the hand at most 0.2 units and
            // drops its z. Setting z to the house's z lets the equality check below succeed when
            // the hand arrives.
            Vector3 tutPos = Vector2.MoveTowards(tutorialGO.transform.position, 
                                                 house.transform.position, 
                                                 tutHandMoveSpeed);
            tutPos.z = house.transform.position.z;

            if (tutPos == house.transform.position)
            {
                // On arrival the hand pauses one second, then jumps back to the drag sprite so the
                // motion repeats.
                yield return new WaitForSeconds(1.0F);
                tutorialGO.transform.position = dragSprite.transform.position;
            }
            else
            {
                // A hand that is still moving is placed at a fixed z of -15 rather than at the
                // house's z.
                tutPos.z = -15F;
                tutorialGO.transform.position = tutPos;
            }

            // The loop advances one step per resume, not by elapsed time, so the speed depends on
            // frame rate.
            yield return new WaitForSeconds(0.001F);

            if (GameManager.Instance)
            {
                // While the game is paused the loop yields frame by frame and the hand stays where
                // it is.
                while (GameManager.Instance.GameIsPaused)
                {
                    yield return new WaitForSeconds(0.0F);
                }
            }
        }
    }

    public void StopTutorial()
    {
        isTutorialPlaying = false;
        tutorialGO.SetActive(false);
    }

    private System.Collections.IEnumerator PlayCorrectAudio()
    {
        // The upper bound of Random.Next is exclusive, so adding 1 makes correctSfxIndexRangeMax
        // itself a possible index.
        int correctIndex = random.Next(correctSfxIndexRangeMin, correctSfxIndexRangeMax + 1);
        yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));
    }

    public void PlayWrong()
    {
        StartCoroutine(PlayWrongAudio());
    }

    private System.Collections.IEnumerator PlayWrongAudio()
    {
        // Waits the number of seconds PlaySfx2 returns before playing the encouragement clip.
        yield return new WaitForSeconds(audioMixer.PlaySfx2(14));
        audioMixer.PlaySfx2(encourage3AudioIndex);
    }
}
