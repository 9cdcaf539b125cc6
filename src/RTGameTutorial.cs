/*
 * Shows a tutorial pointer at a given position and plays tutorial audio through the scene's
 * AudioMixer. While the pointer is shown, Update replays an encouragement clip each time the
 * accumulated timer passes 17 seconds. The Play methods return seconds for a caller to wait on.
 * The correct-tap sequence chains a random correct sound with a follow-up clip.
 */
using System.Collections;
using UnityEngine;
using System.Timers;
using System;
using UnityEngine.Analytics;


public class RTGameTutorial : MonoBehaviour {
    public GameObject tutorialGO;
    bool isTutorialPlaying;
    public int correctSfxIndexRangeMin;
    public int correctSfxIndexRangeMax;
    public int encourage1AudioIndex;
    public int encourage3AudioIndex;
    public int tutorial3AudioIndex;
    public int lateTapAudioIndex;
    AudioMixer audioMixer;
    System.Random random;
    float waitTimer;
	void Start () {
        isTutorialPlaying = false;
        tutorialGO.SetActive(false);
        random = new System.Random();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!isTutorialPlaying) {
            return;
        }
        if (waitTimer > 17f) {
            waitTimer = 0f;
            audioMixer.PlaySfx(encourage1AudioIndex);
        }
        waitTimer += Time.deltaTime;
	}

    public void ShowTutorialAt(Vector3 tutPosition) {
        isTutorialPlaying = true;
        tutorialGO.SetActive(true);
        tutorialGO.transform.position = tutPosition;
    }

    public void HideTutorial() {
        isTutorialPlaying = false;
        tutorialGO.SetActive(false);
    }

    public float PlayTutorialCorrectSfx() {
        StartCoroutine(TutorialCorrectSfx());
        // The returned wait is the length of the clip at the top of the correct range, not the
        // clip picked at random, plus the follow-up clip and one extra second.
        return audioMixer.AudioObjects[correctSfxIndexRangeMax].length
            + audioMixer.AudioObjects[tutorial3AudioIndex].length + 1;
    }

    IEnumerator TutorialCorrectSfx() {
        // Next excludes its upper bound, hence the +1: with min 2 and max 4 the pick is 2, 3 or 4.
        int correctIndex = random.Next(correctSfxIndexRangeMin, correctSfxIndexRangeMax + 1);
        // The float PlaySfx2 returns is used as the seconds to wait before the follow-up clip
        // starts.
        yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));
        audioMixer.PlaySfx(tutorial3AudioIndex);
    }

    public float PlayTutorialWrongSfx() {
        return audioMixer.PlaySfx2(encourage3AudioIndex);
    }

    public float PlayLateTap() {
        float aud = audioMixer.PlaySfx2(lateTapAudioIndex);
        return aud;
    }
}
