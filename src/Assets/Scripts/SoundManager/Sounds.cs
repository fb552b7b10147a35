/*
 * Constant string keys naming each sound effect clip, so code refers to a clip through one shared
 * constant instead of repeating the literal.
 */
using UnityEngine;

/// class Sounds
/// <summary>
///		Audio files and configuration.
/// </summary>
public class Sounds
{
	public const string SNORE = "homeSnore";
	public const string ALARM = "alarm";
	public const string BIRD_OUT = "birdOut";
	public const string CRASH = "crash";
	public const string SLIDING = "sliding";
	public const string GLIDING = "gliding";
	public const string LOW_ENERGY = "lowEnergy";
	public const string COIN_REWARD = "soundCoinReward";
}
