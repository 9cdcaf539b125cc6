/*
 * Walks a nav-mesh character along a list of points by aiming its agent at every tenth point,
 * always finishing on the last one. When that point is reached it stops, plays a sniff animation,
 * waits two seconds, raises the static characterStopped callback and plays its audio.
 * SetMovePoints starts each walk and needs the agent found in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MoveCharacter : MonoBehaviour {

    List<Vector3> movePoints;
    bool startMove;
    Animator animator;
    int indexIntoList;
    UnityEngine.NavMeshAgent navAgent;
    public static Action characterStopped;
    AudioSource audioSource;

	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        animator.SetTrigger("StandIdle");
        animator.speed = 2.0f;

        navAgent = GetComponent<UnityEngine.NavMeshAgent>();
        movePoints = new List<Vector3>();

        audioSource = gameObject.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
	    if(startMove)
        {
            // With 25 points the targets run 0, 10, 20, then 30 is past the end so 24; the next
            // step lands on 24 again, and the walk stops.
            if(navAgent.remainingDistance < 4.0f)
            {
                indexIntoList += 10;
                if (indexIntoList >= movePoints.Count)
                {
                    indexIntoList -= 10;
                    if (indexIntoList == movePoints.Count - 1)
                    {
                        StartCoroutine(StopCharacter());
                        return;
                    }
                    indexIntoList = movePoints.Count - 1;
                }
                navAgent.SetDestination(movePoints[indexIntoList]);                
            }
        }
	}

    IEnumerator StopCharacter()
    {
        navAgent.Stop();
        startMove = false;
        animator.SetTrigger("StandSniff");
        yield return new WaitForSeconds(2.0f);
        // Needs at least one subscriber; invoking it with none throws.
        characterStopped.Invoke();
        audioSource.Play();
    }

    public void SetMovePoints(List<Vector3> movePoints)
    {
        // Keeps the caller's list by reference, so later edits to it change the walk; an empty
        // list throws on the index below.
        this.movePoints = movePoints;
        startMove = true;
        indexIntoList = 0;
        navAgent.SetDestination(movePoints[0]);
        // Resumes the agent after a previous stop.
        navAgent.Resume();
        animator.SetTrigger("Walk");
    }
}
