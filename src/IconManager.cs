using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves an icon to the left toward endPosition with a sine wiggle, and marks it as circled while
/// it overlaps the circle.
/// </summary>
public class IconManager : MonoBehaviour
{
    public new int iconIndex;
    public SpriteRenderer circleRenderer;
    private bool isIconNearCircle;
    public SpriteRenderer spriteRenderer;
    public bool isMoving;
    private Vector3 startPosition;
    private Vector3 endPosition;
    private float speed;
    public Animator dissappear;
    public float marginPercentage;

    public float sineWaveAmplitude = 0.5f;
    public float sineWaveWaveLength = 0.5f;

    public static System.Action<int> iconInCircle=null; //notify when icon gets near the circle
    private GameManager gameManager;
    private float distanceToCompareFromCircle;

    // Use this for initialization
    void Start()
    {
        circleRenderer = GameObject.Find("Circle").GetComponent<SpriteRenderer>();
        dissappear = gameObject.GetComponentInChildren<Animator>();
        if (dissappear == null)
        {
            Debug.Log("ANIMATOR IS NULL");
        }
        gameObject.SetActive(false);
        isMoving = false;
        // This static field is overwritten by every instance, so only the last icon to start gets
        // the tap callback.
        ReactionTimeGameController.matchingObjectTapped = PopGoatIcon; //assign PopGoatIcon to the action of matching Object Tapped in ReactionTimeGameController
        float circleRadius = circleRenderer.sprite.bounds.size.x /2;
        float goatBodyRadius = spriteRenderer.sprite.bounds.size.x / 2; 
        float fullGoatIconRadius =  circleRadius + goatBodyRadius;
        // The threshold is the sum of the two radii, shrunk by the margin; for example, radii 1
        // and 0.5 with a 20 percent margin give 1.2.
        distanceToCompareFromCircle = fullGoatIconRadius * (100 - marginPercentage) / 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.Instance && GameManager.Instance.GameIsPaused)
            return;

        if (!isMoving)
            return;

        //check to see how much the icon is left
        float distance = this.transform.position.x - circleRenderer.transform.position.x;


        if (Mathf.Abs(distance) < distanceToCompareFromCircle)
        {
            //conside icon is near the circle

            isIconNearCircle = true;
            // Inside the threshold this icon marks itself as circled; the last icon to write wins.
            ReactionTimeGameController.circledIcon = iconIndex;

            float diff = distanceToCompareFromCircle - Mathf.Abs(distance);

            // The warning zone is the outer 0.5 units of the threshold; the sign of distance shows
            // which side the icon is on.
            if (diff < 0.5f) //that we would calll giving warning
            {
                if (distance < 0)//if distance is less than 0 then it is in left of circle
                {
                    transform.parent.SendMessage("IconMovingOutOfCircle");
                }

                if (distance > 0)
                {
                    transform.parent.SendMessage("IconEnteringCircle");
                }

            }

        }
        else if (isIconNearCircle)
        {
            //consider icon is out of the circle
            isIconNearCircle = false;
            // The marker is cleared only if it still points at this icon.
            if (ReactionTimeGameController.circledIcon == iconIndex)
            {
                ReactionTimeGameController.circledIcon = -1;
            }
        }


        if(isMoving)
        {
            Vector3 newPosition = Vector3.MoveTowards(this.transform.position, endPosition, speed * Time.deltaTime);
            // The check assumes the icon moves in the negative x direction, so it stops 0.1 past
            // the target on its right side.
            if (newPosition.x <= endPosition.x + 0.1f)
            {
                isMoving = false;
                gameObject.SetActive(false);
            }

            //add sinewave for wiggle effect
            newPosition.y = endPosition.y + (sineWaveAmplitude * Mathf.Sin(sineWaveWaveLength * newPosition.x));
            this.transform.position = newPosition;
        }
    }

    public void PopGoatIcon(int iconIndex)
    {
        // The tap counts only if the tapped index matches this icon's index while the icon is
        // inside the circle.
        if (this.iconIndex == iconIndex && isIconNearCircle) //if the tapped index is same and circle is in middle then we pop
        {
            PopIcon();
        }
    }

    public void PopIcon()
    {
        dissappear.SetTrigger("PopOut");
        if (ReactionTimeGameController.circledIcon == iconIndex)
        {
            ReactionTimeGameController.circledIcon = -1;
        }
        isMoving = false;
    }

    IEnumerator DeactivateObject()
    {
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }

    public void SetSpeed(float speed)
    {
        this.speed = speed;
    }

    /// <summary>
    /// Returns false and does nothing while the icon is still moving, so a busy icon is never
    /// restarted in the middle of its path.
    /// </summary>
    public bool StartMovingIcon(Vector3 from, Vector3 toPosition, float speed)
    {
        if (isMoving)
        {
            return false;
        }

        this.gameObject.SetActive(true);
        spriteRenderer.color = new Color(1, 1, 1, 1);
        this.gameObject.transform.position = from;
        dissappear.SetTrigger("BackToNormal");
        this.endPosition = toPosition;
        this.speed = speed;
        isMoving = true;


        float circleRadius = circleRenderer.sprite.bounds.size.x / 2;
        float goatBodyRadius = spriteRenderer.sprite.bounds.size.x / 2;
        float fullGoatIconRadius = circleRadius + goatBodyRadius;
        // The threshold is worked out again here because the sprite can change between runs.
        distanceToCompareFromCircle = fullGoatIconRadius * (100 - marginPercentage) / 100;

        return true;
    }
}
