/*
 * On level 1, or when no GameManager instance exists, marks the tutorial as playing and puts the
 * tutGO pointer on the Thumb of the first active child. Once started, a coroutine slides the
 * pointer toward that child's Target, pauses a second there and jumps back, until the playing flag
 * is cleared. While the flag is set, Update plays an encouragement clip about every 17 seconds.
 * The public sound methods play a random correct effect, optionally followed by a second clip, and
 * return a wait in seconds.
 */
using UnityEngine;
using System.Collections;
using System;

public class MatchingGametutScript : MonoBehaviour {

    Transform thumb;
    Transform target;

    GameManager gameManager;
    bool isTutorialPlaying;

    public GameObject tutGO;

    AudioMixer audioMixer;
    System.Random random;

    /// <summary>
    /// Seconds counted by Update while the tutorial plays; reset only after passing 17.
    /// </summary>
    float waitTimer;
    public int correctSfxIndexRangeMin, correctSfxIndexRangeMax;
    public int encourage1AudioIndex, encourage3AudioIndex, tutorial3AudioIndex;

    // Use this for initialization
    void Start () {
        isTutorialPlaying = false;

        int currentLevelNumber = 1;
        random = new System.Random();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();

        if(GameManager.Instance)
        {
            currentLevelNumber = GameManager.Instance.currentLevelNumber;
        }
        
        if(currentLevelNumber == 1)
        {
            isTutorialPlaying = true;

            // Only the first active child is used, so the pointer shows a single thumb-to-target
            // pair.
            for(int i = 0; i < transform.childCount; i++)
            {
                if(transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    thumb = transform.GetChild(i).FindChild("Thumb");
                    target = transform.GetChild(i).FindChild("Target");

                    tutGO.transform.position = thumb.transform.position;
                    break;
                }
            }
        }
    }

    private void StartTutorial()
    {
        tutGO.SetActive(true);
        StartCoroutine(PlayTut());
    }

    void StopTutorial()
    {
        isTutorialPlaying = false;
        tutGO.SetActive(false);
        StopCoroutine(PlayTut());
        PlayTutorialCorrectSfx();
    }

    IEnumerator PlayTut()
    {
        if(!isTutorialPlaying)
        {
            yield break;
        }

        while(isTutorialPlaying)
        {
            // Moves at most 0.1 units per pass, and each pass waits at least a frame, so pointer
            // speed follows frame rate, not time.
            tutGO.transform.position = Vector2.MoveTowards(tutGO.transform.position, target.transform.position, 0.1f);
            if(tutGO.transform.position == target.transform.position)
            {
                yield return new WaitForSeconds(1.0f);
                tutGO.transform.position = thumb.transform.position;
            }
            yield return new WaitForSeconds(0.001f);
        }
    }

    public float PlayTutorialCorrectSfx(bool playtut3 = true)
    {
        StartCoroutine(TutorialCorrectSfx(playtut3));
        // The wait comes from fixed clips, not the one chosen: a 1.5 s clip at the max index plus
        // a 3 s tutorial3 clip gives 5.5 s, even when playtut3 is false.
        return (audioMixer.AudioObjects[correctSfxIndexRangeMax].length + audioMixer.AudioObjects[tutorial3AudioIndex].length + 1.0f);
    }

    IEnumerator TutorialCorrectSfx(bool playtut3)
    {
        // Next excludes its upper bound, hence the +1: with min 3 and max 5 it picks 3, 4 or 5.
        int correctIndex = random.Next(correctSfxIndexRangeMin, correctSfxIndexRangeMax + 1);
        yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));

        if (playtut3)
        {
            audioMixer.PlaySfx(tutorial3AudioIndex);
        }
    }

    public float PlayTutorialWrongSfx()
    {
        return audioMixer.PlaySfx2(encourage3AudioIndex);
    }

    // Update is called once per frame
    void Update () {
        if(!isTutorialPlaying)
        {
            return;
        }

        // Checked before adding this frame's time, so a reminder plays on the frame after 17
        // seconds build up, then counting restarts from zero.
        if(waitTimer > 17.0f)
        {
            waitTimer = 0;
            audioMixer.PlaySfx(encourage1AudioIndex);
        }

        waitTimer += Time.deltaTime;
    }
}
