/*
 * Clicking sets the ScrollViewTips on its parent transform to this object's rank.
 */
using UnityEngine;

public class ScrollableTips : MonoBehaviour {
    private Transform scrollView;
    private ScrollViewTips scrollViewTips;

    public int rank;

    void Start() {
        scrollView = transform.parent;
        scrollViewTips = scrollView.GetComponent<ScrollViewTips>();
    }

    public void OnClick() {
        scrollViewTips.rank = rank;
    }
}
