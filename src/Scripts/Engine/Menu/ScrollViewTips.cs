/*
 * Pages through tips by horizontal swipe. Each swipe past detectSwipeValue moves rank one step
 * within 0..4, and further swipes are ignored until the touch is released. Every fixed update
 * eases the panel toward rank times 800. It shrinks the close button while the view is more than
 * 10 units from that target and grows it back once settled.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScrollViewTips : EngineBehaviour {
    private const int WIDTH_SCROLLABLETIP = 800;
    private const int TIPS_COUNT = 4;

    UIScrollView scrollView;
    UIPanel scrollPanel;

    public int rank;
    public GameObject closeButton;
    public int detectSwipeValue = 20;
    bool pause;

    [Inject]
    public IInputController InputController { get; set; }

    void Start () {
        base.Start();
        scrollView = transform.GetComponent<UIScrollView>();
        scrollPanel = transform.GetComponent<UIPanel>();
        UIEventListener.Get(closeButton).onClick += OnClickClose;
    }

    void OnClickClose(GameObject sender) {
        UIEventListener.Get(closeButton).onClick -= OnClickClose;
        // Destroys the object two levels up the hierarchy, not just this view.
        Object.Destroy(transform.parent.parent.gameObject);
    }

    void FixedUpdate () {
        Vector2 delta = InputController.GetDeltaSwipe(1);
        float SwipeX = delta.x;

        if(Mathf.Abs(SwipeX) > detectSwipeValue && !pause) {

            // A leftward swipe (negative x) moves to the next tip.
            if(SwipeX < 0) {
                rank = Mathf.Min(rank += 1, TIPS_COUNT);
            } else {
                rank = Mathf.Max(rank -= 1, 0);
            }
           
            InputController.ClearSwipe();
            pause = true;
        }

        if(!InputController.IsTouching && pause) {
            InputController.ClearSwipe();
            pause = false;
        }

        float speed = 0.25f;
        float decalage = rank * WIDTH_SCROLLABLETIP;

        scrollPanel.clipOffset = Vector2.Lerp(scrollPanel.clipOffset, new Vector2(decalage, scrollPanel.clipOffset.y), speed);
        // A Lerp factor of 0.25 covers a quarter of the remaining distance each step, so 800 units
        // away becomes 600, then 450, slowing near the target.
        scrollView.transform.localPosition = Vector3.Lerp(scrollView.transform.localPosition, new Vector3(-decalage, scrollPanel.transform.localPosition.y, scrollPanel.transform.localPosition.z), speed);

        if(Mathf.Abs(decalage + scrollView.transform.localPosition.x) > 10) {
            HOTween.To(closeButton.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0, 0, 0)).Ease(EaseType.Linear));
        } else {
            HOTween.To(closeButton.transform, 0.3f, new TweenParms().Prop("localScale", new Vector3(1, 1, 0)).Ease(EaseType.Linear));
        }
    }
}
