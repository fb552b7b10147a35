using UnityEngine;

public interface IMovable
{
	// simple positioning
	Vector3 Position { get; set; }
	
	// complex moving
	Vector2 Velocity { get; }
	Vector3 Delta { get; }
	/// <summary>
	/// Ballast is the only settable motion value; Velocity, Delta and Magnitude are read-only.
	/// </summary>
	float Ballast { get; set; }
	float Magnitude { get; }
	
	// state
	bool IsStopped { get; }
	
	// movement
	// - braking effect / parameters should be modulated...
	void ApplyBraking( Vector2 velocityFactor );
	void ApplyObstacleBraking( Vector2 velocityFactor );
	void ApplyImpulse( Vector2 velocityImpulse );
	
	// - disable movement permanently (during race or lose states)
	void DisableMovement( Vector2 brake, bool isActive );
}
