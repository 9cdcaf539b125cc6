/*
 * Enables this object's Text at start only when the game manager reports the game as purchased.
 */
using UnityEngine;

public class FullVersionTextController : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if (GameManager.Instance.IsGamePurchased())
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().enabled = true;
        }
    }

}
