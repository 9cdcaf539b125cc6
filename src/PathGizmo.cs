/*
 * An editor helper for a three-point path. In edit mode only, Update makes the start, target and
 * away points the first three siblings in their parent, in that order. OnDrawGizmos draws a
 * radius-1 wire sphere at each point and lines from start to target and from target to away. Both
 * do nothing until all three points are assigned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathGizmo : MonoBehaviour 
{
    public Transform StartPoint;
    public Transform TargetPoint;
    public Transform AwayPoint;
    // Use this for initialization
    void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        // ExecuteInEditMode makes Update run in the editor, and the isPlaying check keeps the
        // reordering out of play mode.
        if(Application.isEditor && !Application.isPlaying && StartPoint && TargetPoint && AwayPoint)
        {
            StartPoint.SetSiblingIndex(0);
            TargetPoint.SetSiblingIndex(1);
            AwayPoint.SetSiblingIndex(2);
        }
	}
    void OnDrawGizmos() {
        if (StartPoint && TargetPoint && AwayPoint)
        {
            Gizmos.DrawWireSphere(StartPoint.position, 1.0f);
            Gizmos.DrawWireSphere(TargetPoint.position, 1.0f);
            Gizmos.DrawWireSphere(AwayPoint.position, 1.0f);
            Gizmos.DrawLine(StartPoint.position, TargetPoint.position);
            Gizmos.DrawLine(TargetPoint.position, AwayPoint.position);
        }
     }
}
