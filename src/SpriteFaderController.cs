/*
 * Fades every direct child sprite together, in or out, when FadeIn or FadeOut is received. Each
 * fade first sets all children to the start alpha, then moves alpha by FadeSpeed per second once a
 * frame until it passes the end value, e.g. FadeSpeed 1 takes about one second. Every child needs
 * a SpriteRenderer.
 */
using UnityEngine;
using System.Collections;

public class SpriteFaderController : MonoBehaviour {
	
	bool Fading;
	public float FadeSpeed = 1;
	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void FadeIn () {
		StartCoroutine(EFadeIn());
	}
	
	
	void FadeOut () {
		StartCoroutine(EFadeOut());
	}
	
	IEnumerator EFadeIn () {
		float Alpha = 0;
		
		for (int i=0; i < transform.childCount; i++) {
			Color ThisColor = transform.GetChild(i).GetComponent<SpriteRenderer>().color;
			ThisColor.a = Alpha;
			transform.GetChild(i).GetComponent<SpriteRenderer>().color = ThisColor;
		}
		do {
			// The loop tests after applying the value, so the last frame's alpha can end slightly
			// above 1.
			Alpha += FadeSpeed * Time.deltaTime;
			for (int i=0; i < transform.childCount; i++) {
				Color ThisColor = transform.GetChild(i).GetComponent<SpriteRenderer>().color;
				ThisColor.a = Alpha;
				transform.GetChild(i).GetComponent<SpriteRenderer>().color = ThisColor;
			}
			yield return new WaitForEndOfFrame();
		} while (Alpha < 1);
	}
	IEnumerator EFadeOut () {
		float Alpha = 1;
		
		for (int i=0; i < transform.childCount; i++) {
			Color ThisColor = transform.GetChild(i).GetComponent<SpriteRenderer>().color;
			ThisColor.a = Alpha;
			transform.GetChild(i).GetComponent<SpriteRenderer>().color = ThisColor;
		}
		do {
			// The same test after applying lets the last alpha dip slightly below 0.
			Alpha -= FadeSpeed * Time.deltaTime;
			for (int i=0; i < transform.childCount; i++) {
				Color ThisColor = transform.GetChild(i).GetComponent<SpriteRenderer>().color;
				ThisColor.a = Alpha;
				transform.GetChild(i).GetComponent<SpriteRenderer>().color = ThisColor;
			}
			yield return new WaitForEndOfFrame();
		} while (Alpha > 0);
	}
}
