/*
 * Shows Loader by activating it when StartLoader is called.
 */
using UnityEngine;

public class PreLoaderEffect : MonoBehaviour 
{
    public GameObject Loader;

	public void StartLoader ()
    {
        Loader.SetActive(true);
    }
}
