/*
 * Turns mouse button 0 into per-frame touch state. A press starts a touch and a timer. Holding
 * fills the swipe deltas and raises LongTap once the timer reaches longTapInterval. Releasing
 * earlier raises ShortTap, which stays set until ConsumeShortTap or Clear. The cursor helpers
 * convert positions through Camera.main.
 */
using UnityEngine;

public class InputController : EngineBehaviour, IInputController
{
	private const float EPSILON = 0.001f;

	public float longTapInterval;
    private float inputTimer;

    private Vector2 startPosition;
    private Vector2 currentPosition;

    public bool IsTouching { get; private set; }
    public bool IsSwiping { get; private set; }
    public bool LongTap { get; private set; }
    public bool ShortTap { get; private set; }
    public bool DisableShortTap { get; set; }
    public Vector2 DeltaSwipe { get; private set; }
    public Vector2 FullSwipe { get; private set; }
    public Vector2 SwipeStart { get; private set; }

    public bool IsDisabled { get; set; }
    
    [Inject]
    public IBalancingData BalancingData { get; set; }
    
    private void Update ()
    {
        // While disabled, no state changes, so flags set before stay as they were.
        if (IsDisabled) return;
        
        if (Input.GetMouseButton(0))
        {
            if (IsTouching)
            {
                // Computed before currentPosition is updated, so DeltaSwipe is the move since the
                // previous frame and FullSwipe the move since the press.
                DeltaSwipe = new Vector2 (Input.mousePosition.x - currentPosition.x, Input.mousePosition.y - currentPosition.y);
                FullSwipe = new Vector2 (Input.mousePosition.x - startPosition.x, Input.mousePosition.y - startPosition.y);
                IsSwiping = true;
            }

            currentPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

            if (!IsTouching)
            {
                startPosition = currentPosition;
                IsTouching = true;
                inputTimer = 0.0f;
            }
            else
            {
                inputTimer += Time.unscaledDeltaTime;
                // For example, with an interval of 0.5 s, holding 0.3 s and releasing gives a
                // ShortTap. Holding 0.6 s sets LongTap during the hold and gives no ShortTap.
                if (inputTimer >= longTapInterval) LongTap = true;
            }
        }
        else
        {
            IsSwiping = false;
            LongTap = false;

            if (IsTouching)
            {
                if (inputTimer < longTapInterval && !DisableShortTap) ShortTap = true;
                
                IsTouching = false;
				// DisableShortTap only suppresses the tap of the current touch; it is reset on
				// each release.
				DisableShortTap = false;
            }
        }

        // Once filled, the balancing data overrides the inspector interval. It is read after the
        // input, so a change applies from the next frame.
        LoadBalancingData();
	}
    
    private void LoadBalancingData ()
    {
        if (BalancingData.IsFilled)
        {
            longTapInterval = BalancingData.InputLongTapInterval;
        }
    }

    public bool ConsumeShortTap ()
    {
        if (ShortTap)
        {
            ShortTap = false;
            return true;
        }
        
        return false;
    }
    
    public Vector2 GetStartCursorWorldPosition ()
    {
        return Camera.main.ScreenToWorldPoint(startPosition);
    }
    
    public Vector2 GetCurrentCursorWorldPosition ()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

	public Vector2 GetOldCursorWorldPosition ()
    {
        // Current cursor minus the last frame's delta, which is where the cursor was on the
        // previous frame.
        return Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x - DeltaSwipe.x, Input.mousePosition.y - DeltaSwipe.y));
    }
    
	public Vector2 GetDeltaSwipe(float scaling = 1.0f)
	{
		return DeltaSwipe / scaling;
	}
    
    public void ClearSwipe ()
    {
        DeltaSwipe = Vector2.zero;
    }
    
    public void Clear ()
    {
        ShortTap = false;
        LongTap = false;
        DeltaSwipe = Vector2.zero;
        IsSwiping = false;
        IsTouching = false;
    }
}
