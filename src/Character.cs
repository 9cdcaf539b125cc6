using UnityEngine;

/// <summary>
/// Sets a starting trigger on the character's Animator when one is named.
/// </summary>
public class Character : MonoBehaviour
{
   private Animator animator;

    [Tooltip("The default trigger in the Animator controller transition")]
   public string defaultStateTrigger;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();

        // An empty name skips the trigger, so objects without a default state need no setup.
        if (defaultStateTrigger != string.Empty)
        {
            animator.SetTrigger(defaultStateTrigger);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
