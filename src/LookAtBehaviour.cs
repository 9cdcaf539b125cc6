using UnityEngine;

public class LookAtBehaviour : MonoBehaviour
{
    public Transform Target;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Target != null)
        {
            transform.LookAt(Target);
        }
    }
}
