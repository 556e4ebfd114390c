/*
 * Turns single-finger drags into ForwardGesture and BackwardGesture events for other scripts
 * through the static Instance. On each Moved frame, a drag is measured from where the first touch
 * began to its current position. A net horizontal move of more than SwypeDistance pixels raises an
 * event; vertical moves are classified but raise nothing.
 */
using UnityEngine;

public class SwypeController : MonoBehaviour
{
    public static float SwypeDistance = 100f;

    public static SwypeController Instance;

    /// <summary>
    /// The last SwypeController to wake becomes Instance; subscribers such as EBlockManager
    /// register in their Start.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Executed = true;
    }

    public bool Executed
    {
        get;
        set;
    }

    enum SwypeGesture { UP, DOWN, RIGHT, LEFT, NONE }

    public event System.Action ForwardGesture;

    public event System.Action BackwardGesture;

    Vector2 BeginSwypePosition {
        get;
        set; 
    }

    void Update()
    {

        if (!Executed)
            return;

        int touchCount = Input.touchCount;        
        if (touchCount == 0)
            return;
        Touch touch = Input.GetTouch(0);

        if (touch.phase == TouchPhase.Began)
        {
            BeginSwypePosition = touch.position;
        }

        // The event is raised on every Moved frame while the displacement stays over the
        // threshold, not once per drag.
        if (touch.phase == TouchPhase.Moved)
        {
            // Drags whose current point is in the left fifth of the screen are ignored.
            if (touch.position.x < (Screen.width * 0.2f))
                return;
            SwypeGesture swypeGesture = calculateSwypeType(BeginSwypePosition, touch.position);
            if (SwypeGesture.LEFT == swypeGesture && BackwardGesture != null)
            {
                BackwardGesture();             
            }else if(SwypeGesture.RIGHT == swypeGesture && ForwardGesture != null)
            {
                ForwardGesture();              
            }
            Debug.Log("Swipe gesture: " + swypeGesture.ToString());

        }
     
    }

    /// <summary>
    /// Casts a ray from the tap through Camera.main: a hit raises ForwardGesture and a miss raises
    /// BackwardGesture.
    /// </summary>
    private void CalcTap(Vector3 position)
    {
        RaycastHit hit = new RaycastHit();

        var ray = Camera.main.ScreenPointToRay(position);
        bool hasHit = Physics.Raycast(ray, out hit);

        if (hasHit)
        {
            if (ForwardGesture != null) 
            {
                ForwardGesture();
            } 
        }
        else
        { 
            if(BackwardGesture != null)     
                BackwardGesture();
        }
    }

    /// <summary>
    /// Vertical tests come first, so a diagonal drag past the threshold on both axes counts as UP
    /// or DOWN. Example: from (300,200) to (450,260), dy is 60 and dx is 150, which gives RIGHT.
    /// </summary>
    private SwypeGesture calculateSwypeType(Vector2 beginPosition, Vector2 endPosition) {
        if ((endPosition.y - beginPosition.y ) > SwypeDistance) {
            return SwypeGesture.UP;
        } else if ( ( beginPosition.y - endPosition.y ) > SwypeDistance) {
            return SwypeGesture.DOWN;
        } else if ((endPosition.x - beginPosition.x) > SwypeDistance) {
            return SwypeGesture.RIGHT;
        } else if ((beginPosition.x - endPosition.x)  > SwypeDistance) {
            return SwypeGesture.LEFT;
        }
        return SwypeGesture.NONE;
    }
}
