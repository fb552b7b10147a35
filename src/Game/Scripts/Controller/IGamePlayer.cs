/// <summary>
/// Contract for the player during a run. Events mark the stages from launch to stop as well as
/// collisions and distance changes. Read-only flags report launch and crash, and settable flags
/// turn boost, glider or consumption off or mark a catch.
/// </summary>
public interface IGamePlayer
{
	event EventHandler OnLaunch;
	event EventHandler OnStop;
	event EventHandler OnImmobility;
	event EventHandler OnRestart;
	event EventHandler OnBoost;
	event EventHandler OnSuccessPerfectLaunch;
	event CollisionEventHandler OnCollision;
	event DistanceUpdatedEventHandler OnDistanceUpdated;

	bool IsLaunched { get; }
	bool HasCrashed { get; }
	bool HasBeenCaught { get; set; }
	bool IsBoostDisabled { get; set; }
	bool IsGliderDisabled { get; set; }
	bool IsConsumptionDisabled { get; set; }

	void Continue();
	void InitializePlayerFTU();
	bool IsTouchingGround();
	void UpdateLaunchForce(bool resetInput);
}
