using UnityEngine;


public class RandomMatch : MonoBehaviour 
{
    public int[] RandomLevels;
    public Transform Characters;

    /// <summary>
    /// Awake hides children of Characters, counting up to this object's own child count;
    /// ActivateThis shows one Characters child by index.
    /// </summary>
    void Awake()
    {
        for(int i =0; i < transform.childCount; i++)
        {
            Characters.GetChild(i).gameObject.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void ActivateThis(int Index)
    {
        Characters.GetChild(Index).gameObject.SetActive(true);
    }
}
