using UnityEngine;
using System.Collections;

/// <summary>
/// Matching trigger, handles the matching animations
/// in level3.
/// </summary>
public class MatchingTrigger : MonoBehaviour
{

    public Animator _Animator;

    public GameObject Prop;

    public string Default;	// Default animation trigger
    public string Action;	// On click animation trigger

    public float Duration;	// Duration of the matcihng action
    public bool HideOnStart = true;	// Should the matching gameobject be hidden at the start

    void Start()
    {
        _Animator = GetComponent<Animator>();

        if (_Animator)
        {
            // A missing Animator skips this, but DoAction would then throw.
            _Animator.SetTrigger(Default);
        }
        if (Prop && HideOnStart)
        {
            Prop.SetActive(false);
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Starts the action coroutine
    /// </summary>
    void TriggerAction()
    {
        StartCoroutine(DoAction());
    }

    /// <summary>
    /// Shows the prop and repeatedly triggers
    /// the action animation.
    /// </summary>
    IEnumerator DoAction()
    {
        // Loops until the coroutine is stopped or the object is disabled, re-triggering Action
        // about every frame; each TriggerAction call starts another loop.
        while (true)
        {
            if (Prop)
                Prop.SetActive(true);

            _Animator.SetTrigger(Action);
            yield return new WaitForSeconds(0.01f);
        }
    }
}
