/*
 * Switches ActiveObject on and off on a timer. It stays hidden for a random time in WaitRange and
 * is then shown for EffectWait seconds, and its AudioSource, if it has one, plays while it is
 * shown. For example, WaitRange (2, 6) and EffectWait 1 hide it for 2 to 6 seconds, then show it
 * for 1.
 */
using UnityEngine;

public class TimerActivate : MonoBehaviour {
	
	public GameObject ActiveObject;
	
	public float EffectWait;
	
	public Vector2 WaitRange;
	
	float CurrentTime, CurrentWait;
	
	AudioSource _Audio;
	
	// Use this for initialization
	void Start () {
		ActiveObject.SetActive(false);
		CurrentTime = Time.time;
		CurrentWait = Random.Range(WaitRange.x, WaitRange.y);
		
		_Audio = ActiveObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Time.time - CurrentTime > CurrentWait) {
			if (ActiveObject.activeSelf) {
				CurrentWait = Random.Range(WaitRange.x, WaitRange.y);
				CurrentTime = Time.time;
				ActiveObject.SetActive(false);
				if (_Audio) {
					_Audio.Stop();
				}
			} else {
				CurrentWait = EffectWait;
				CurrentTime = Time.time;
				ActiveObject.SetActive(true);
				if (_Audio) {
					_Audio.Play();
				}
			}
		}
	}
}
