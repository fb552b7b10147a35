/// <summary>
/// Game-wide constants; CONTINUE_HARDCREDIT_COST (20) is the continue price the revival commands
/// fall back to while balancing data is not filled.
/// </summary>
public class Constants {
    public const string GAME_VERSION = "1.2.5";
    public const string APPCENTER_VERSION = "1_2";
    public const int CONTINUE_HARDCREDIT_COST = 20;
    public const int WHEEL_HARDCREDIT_COST = 5;

    public const int ACCELERATE_TIMEBASE = 60;
    public const int ACCELERATE_COSTBASE = 20;
    public const int FIRST_GATE_SOFTCREDIT_COST = 500;
    public const int COMMON_GATE_SOFTCREDIT_COST = 1000;
    public const string FACEBOOK_PERMISSIONS = "publish_actions,user_friends,public_profile";
    public const string OPENGRAPH_BASE = "//game.example/spacedog3/images/opengraph/";
}
