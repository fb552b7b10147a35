/*
 * Switches the element's vertical parallax to the configured value while the movable position's y
 * is within [topMin, topMax), and back to 1 outside that range. isActive makes each change happen
 * only when the boundary is crossed.
 */
using UnityEngine;

public class NightController : EngineBehaviour {
    public float parallax;
    public float topMin;
    public float topMax;
    bool isActive = false;

    ElementController element;

    [Inject]
    public IMovable Movable { get; set; }

    protected override void Start() {
        base.Start();
        element = GetComponent<ElementController>();
    }

    void FixedUpdate() {
        if(Movable.Position.y >= topMin && Movable.Position.y < topMax) {
            if(!isActive) {
                isActive = true;
                element.ChangeParallax(new Vector2(1, parallax));
            }
        } else {
            if(isActive) {
                isActive = false;
                element.ChangeParallax(new Vector2(1, 1));
            }
        }
    }
}
