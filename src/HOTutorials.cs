/*
 * Shows and hides a tutorial marker and plays tutorial audio through the AudioMixer found by tag
 * in Start, so Start must run before any other call. While the marker is shown, Update replays an
 * encouragement clip each time about 17 seconds build up. A correct answer plays a random correct
 * clip, then the tutorial line once that clip ends.
 */
using UnityEngine;
using System.Collections;

public class HOTutorials : MonoBehaviour {
	public GameObject tutorialGO;

    private bool isTutorialPlaying;
    public int correctSfxIndexRangeMin;
    public int correctSfxIndexRangeMax;
    public int encourage1AudioIndex;
    public int encourage3AudioIndex;
    public int tutorial3AudioIndex;
    private AudioMixer audioMixer;
    private System.Random random;
    private float waitTimer;

	// Use this for initialization
	void Start () {
        isTutorialPlaying = false;
		tutorialGO.SetActive(false);
        random = new System.Random();
        audioMixer = GameObject.FindGameObjectWithTag("AudioMixer").GetComponent<AudioMixer>();
	}
	
	// Update is called once per frame
	void Update () {
        if (!isTutorialPlaying)
            return;

        // waitTimer is not reset by ShowTutorialAt or HideTutorial, so a marker shown again picks
        // up the time left over from before.
        if (waitTimer > 17) {
            waitTimer = 0;
            audioMixer.PlaySfx(encourage1AudioIndex);
        }

        waitTimer += Time.deltaTime;
	}
	
	public void ShowTutorialAt(Vector3 tutPosition){
        isTutorialPlaying = true;
		tutorialGO.SetActive(true);
		tutorialGO.transform.position = tutPosition;
	}
	
	public void HideTutorial(){
        isTutorialPlaying = false;
		tutorialGO.SetActive(false);
	}

    public float PlayTutorialCorrectSfx() {
        StartCoroutine(TutorialCorrectSfx());
        // The returned wait is sized from the longest correct clip (the Max index) plus the
        // tutorial line plus a second, not from the clip actually picked.
        return audioMixer.AudioObjects[correctSfxIndexRangeMax].length + audioMixer.AudioObjects[tutorial3AudioIndex].length + 1f;
    }

    private IEnumerator TutorialCorrectSfx() {
        // The upper bound of Next is exclusive, hence the +1; Min 4 and Max 6 yield 4, 5 or 6.
        int correctIndex = random.Next(correctSfxIndexRangeMin, correctSfxIndexRangeMax + 1);
        // The float that PlaySfx2 returns is used as the number of seconds to wait before the
        // tutorial line starts.
        yield return new WaitForSeconds(audioMixer.PlaySfx2(correctIndex));
        audioMixer.PlaySfx(tutorial3AudioIndex);
    }

    public float PlayTutorialWrongSfx() {
        // The caller waits for as long as the returned value says.
        return audioMixer.PlaySfx2(encourage3AudioIndex);
    }

}
