using UnityEngine;

/// <summary>
/// Controller for element animations.
/// </summary>
public class AnimationController : MonoBehaviour {

    /// <summary>
    /// The asset's animation to play when collided.
    /// </summary>
    public string collideAnimation;
    
    /// <summary>
    /// The asset's base animation to play else.
    /// </summary>
    public string idleAnimation;

    /// <summary>
    /// The animator.
    /// </summary>
    private Animator animator;
    
    /// <summary>
    /// Occurs when start
    /// </summary>
    protected void Start()
    {
        animator = GetComponent< Animator >();
    }
    
    /// <summary>
    /// Occurs when obstacle is collided
    /// </summary>
    public void OnCollisionStart()
    {
        animator.Play( collideAnimation );
    }
    
    /// <summary>
    /// Called when animation ended.
    /// </summary>
    void OnAnimationEnded()
    {
        animator.Play( idleAnimation );
        gameObject.SendMessage("OnCollisionEnd", SendMessageOptions.DontRequireReceiver);
    }
}
