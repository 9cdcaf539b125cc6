/*
 * Shows the challenge text at start only when the game manager reports the good-night game has
 * been completed once.
 */
using UnityEngine;

public class ChallengeUnlocked : MonoBehaviour
{

    public GameObject _ChallengeText;
    

    void Start()
    {
        if (GameManager.Instance.GoodNightGameOnceComplete)
        {
            _ChallengeText.SetActive(true);
        }
        else
        {
            _ChallengeText.SetActive(false);
        }
    }

    void Update()
    {

    }

    public void ToggleOff()
    {
        _ChallengeText.SetActive(false);
    }
}
