/*
 * Shows level progress with three flower images on the HUD. Start uses the game manager's level
 * number to choose which flowers are hidden, partly faded or fully shown, and Update then fades in
 * the flower of the level in progress as the progress bar image fills.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls the animation of the flower on the HUD 
/// on the level in progress.
/// 
/// Note: HUD is used to refer to the minigame controls
/// </summary>
public class HUDManager : MonoBehaviour
{
    public GameObject[] flowers;

    private GameManager gameManager;
    private int actualLevelNumber;
    private Image progressBar;
    public float initialAlpha = 0.5f;

    void Start()
    {
        this.progressBar = transform.FindChild("HUD/ProgressBar").GetComponentInChildren<Image>();

        // Without a game manager, actualLevelNumber stays 0, which falls to the last branch and
        // shows all three flowers at full alpha.
        if (GameManager.Instance)
        {
            actualLevelNumber = GameManager.Instance.actualLevelNumber;
        }

        // Hides all three flowers first, so any flower the level branches below don't set stays
        // invisible; flowers needs at least three entries.
        for (int i = 0; i < 3; i++)
			flowers [i].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 0f);
		

        if (actualLevelNumber == 1)
        {
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha);
		}
        else if (actualLevelNumber == 2)
        {
			flowers [0].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha);
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
		}
		else if (actualLevelNumber == 3)
		{
			flowers [0].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [2].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha);
		}
        else
        {
			flowers [0].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [2].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
        }
    }


    /// <summary>
    /// Levels other than 1 to 3 get no updates here, so the all-opaque state set in Start stays.
    /// </summary>
    void Update()
    {
        if (actualLevelNumber == 1)
        {
			// Alpha grows from initialAlpha by half the fill amount; with the default 0.5, a fill
			// of 0.4 gives 0.7 and a full bar gives 1.
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha + (progressBar.fillAmount / 2));
        }
        else if (actualLevelNumber == 2)
        {
			flowers [0].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha + (progressBar.fillAmount / 2));
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
		}
		else if (actualLevelNumber == 3)
		{
			flowers [0].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [1].GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
			flowers [2].GetComponent<Image> ().color = new Color (1f, 1f, 1f, initialAlpha + (progressBar.fillAmount / 2));
        }
    }
}
