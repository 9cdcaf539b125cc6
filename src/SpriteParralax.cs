/*
 * Scrolls the child sprites along local x by Speed per second and moves any child whose x falls
 * below LeftExtent to the right. In snapPosition mode, Start records the children sorted by local
 * x together with their SpriteRenderers. A wrapped child is then placed right after its
 * predecessor in that order, or at RightExtent for the first, which keeps the strip continuous.
 * Without snapping, the children are read directly each frame and a wrapped child jumps to
 * RightExtent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteParralax : MonoBehaviour
{
    public float LeftExtent;
    public float RightExtent;
    public float Speed = 2f;
    public float superChargeMultiplier = 2f;
    public bool ParralaxActive;
    public bool snapPosition;
    /// <summary>
    /// Built only when snapPosition is set; Update's snap branch relies on Start having filled
    /// these lists.
    /// </summary>
    List<GameObject> spriteObjects;
    /// <summary>
    /// Update indexes this list by the same position as spriteObjects, so the two correspond when
    /// each child carries a SpriteRenderer.
    /// </summary>
    List<SpriteRenderer> childRenderers;

    bool isPlayerAssigned = false;
    // Use this for initialization
    void Start()
    {

        isPlayerAssigned = false;
        if (snapPosition)
        {
            spriteObjects = new List<GameObject>();
            childRenderers = new List<SpriteRenderer>();

            int childrenCount = transform.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                spriteObjects.Add(transform.GetChild(i).gameObject);
            }


            // Sorting by x makes index i-1 the sprite immediately to the left of index i.
            SortSpriteObjectList();

            foreach (GameObject o in spriteObjects)
            {
                if (o.GetComponent<SpriteRenderer>())
                {
                    childRenderers.Add(o.GetComponent<SpriteRenderer>());
                }
                else
                {
                    Debug.Log("No Renderers...");
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        float localSpeed = Speed;

        if (snapPosition)
        {
            int i = 0;
            foreach (GameObject o in spriteObjects)
            {
                Vector3 newPosition = o.transform.localPosition;
                newPosition.x += localSpeed * Time.deltaTime;

                if (newPosition.x < LeftExtent)
                {
                    if (i == 0)
                    {
                        int maxIndex = spriteObjects.Count - 1;
                        Bounds bounds = childRenderers[maxIndex].bounds;
                        float rightSize = bounds.center.x + bounds.size.x;
                        // The first sprite has no left neighbour in the list, so it is sent to
                        // RightExtent.
                        newPosition.x = RightExtent;
                    }
                    else
                    {
                        int maxIndex = i - 1;
                        Bounds bounds = childRenderers[maxIndex].bounds;
                        // This takes the neighbour's centre plus its full width, then converts to
                        // local space by subtracting the parent's world x. Example: centre 4 and
                        // width 2 give 6, and a parent at x 1 gives local x 5.
                        float rightSize = bounds.center.x + bounds.size.x;
                        newPosition.x = rightSize - transform.position.x;
                    }

                }
                o.transform.localPosition = newPosition;
                i++;
            }

        }
        else
        {
            // Children are read live here, so children added or removed at runtime take part.
            for (int i = 0; i < transform.childCount; i++)
            {

                Vector3 newPosition = transform.GetChild(i).localPosition;
                newPosition.x += localSpeed * Time.deltaTime;
                if (newPosition.x < LeftExtent)
                {
                    newPosition.x = RightExtent;
                }
                transform.GetChild(i).localPosition = newPosition;
            }
        }
    }

    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Insertion sort by ascending local x. The inner loop stops at the first pair already in
    /// order, so a list that is nearly sorted costs little.
    /// </summary>
    public void SortSpriteObjectList()
    {
        //insertion sort
        for (int i = 1; i < spriteObjects.Count; i++)
        {
            for (int j = i; j > 0; j--)
            {
                if (spriteObjects[j - 1].transform.localPosition.x > spriteObjects[j].transform.localPosition.x)
                {
                    GameObject temp = spriteObjects[j - 1];
                    spriteObjects[j - 1] = spriteObjects[j];
                    spriteObjects[j] = temp;
                }
                else
                {
                    break;
                }
            }
        }
    }

}
