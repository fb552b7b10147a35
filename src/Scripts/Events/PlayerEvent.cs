/// <summary>
/// Handler signatures for a distance update and for a collision with a given ObstacleType.
/// </summary>
public delegate void DistanceUpdatedEventHandler(float distance);
public delegate void CollisionEventHandler(ObstacleType type);
