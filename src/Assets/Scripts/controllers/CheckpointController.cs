using UnityEngine;

/// <summary>
/// Contlrols checkpoints
/// </summary>
public class CheckpointController : MonoBehaviour {

    /// <summary>
    /// The animation of the validation
    /// </summary>
    private const string ANIM_VALIDATION = "CheckpointValidation";

    /// <summary>
    /// Target Y axis percent for a hit to be worth a reward
    /// </summary>
    public float smallTargetPercent;

    /// <summary>
    /// Target Y axis percent for a hit to be worth a big reward
    /// </summary>
    public float mediumTargetPercent;

    /// <summary>
    /// Impulse for big vertical axis hits
    /// </summary>
    public Vector2 bigImpulse;
    
    /// <summary>
    /// Impulse for medium vertical axis hits
    /// </summary>
    public Vector2 mediumImpulse;
    
    /// <summary>
    /// Impulse for small vertical axis hits
    /// </summary>
    public Vector2 smallImpulse;

    /// <summary>
    /// Gets or sets the animator.
    /// </summary>
    /// <value>The animator.</value>
    private Animator Animator { get; set; }

    /// <summary>
    /// Occurs when start
    /// </summary>
	void Start () {
        Animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Gets the impulse to apply, according to hit zone
	/// </summary>
	/// <returns>The impulse.</returns>
	/// <param name="top">Top.</param>
	/// <param name="bottom">Bottom.</param>
	public Vector2 GetImpulse(float top, float bottom)
    {
		float size = collider2D.bounds.size.y;
        float smallTarget = size * smallTargetPercent;
        float mediumTarget = size * mediumTargetPercent;

        if (top >= transform.position.y - smallTarget / 2 && bottom <= transform.position.y + smallTarget / 2)
        {
            return bigImpulse;
        }
        else if (top >= transform.position.y - mediumTarget / 2 && bottom <= transform.position.y + mediumTarget / 2)
        {
            return mediumImpulse;
        }

        return smallImpulse;
	}

    /// <summary>
    /// Validates this instance.
    /// </summary>
    public void Validate()
    {
        Animator.Play( ANIM_VALIDATION );
    }

    /// <summary>
    /// Called when validation animation ended
    /// </summary>
    public void OnValidationEnded()
    {
        Destroy( gameObject );
    }
}
