/*
 * Holds game-wide settings and run state, mostly as static fields, behind a single lazily created
 * instance. Instance methods such as AddScore and AddCoins write the static score and coins, so
 * every caller shares the same totals. ResetGameData restores speed, score, coins and track for a
 * new run.
 */
using System;
using UnityEngine;

[Serializable]
public class GameControl
{
    /// <summary>
    /// Created on the first GetInstance call and returned on every later one.
    /// </summary>
    [NonSerialized] private static GameControl instance;

    [NonSerialized] public static string FIRST_START_KEY = "first_start";

    [NonSerialized] public static string HAYABUSA_BLUE_LOCKED_KEY = "HayabusaBikeBlue";
    [NonSerialized] public static string HARLEY_DEF_LOCKED_KEY = "HarleyVRodDef";
    [NonSerialized] public static string HARLEY_RED_LOCKED_KEY = "HarleyVRodRed";

    [NonSerialized] public static string PLAYER_BIKE_KEY = "player_bike";
    [NonSerialized] public static string PLAYER_EXISTS_KEY = "player_exists";
    [NonSerialized] public static string PLAYER_NAME_KEY = "player_name";
    [NonSerialized] public static string BEST_SCORE_KEY = "best_score";
    [NonSerialized] public static string COINS_KEY = "coins_collected";

    [NonSerialized] public static string GAME_BESTSCORED_PLAYER_KEY = "game_bestscored_player";
    [NonSerialized] public static string GAME_BESTSCORE_KEY = "game_bestscore";
	[NonSerialized] public static string ActiveTrack = "Track2_1";
	[NonSerialized] public static int viewDistance = 400;
	[NonSerialized] public static int destroyAfterDistance = 15;
	[NonSerialized] public static float distanceToCover = 50f;
	[NonSerialized] public static string PlayerBike = "HayabusaBike";
	[NonSerialized] public static float Speed = 100;
	[NonSerialized] public static int TopSpeed = 240;


    public bool isCrashed;
    [NonSerialized] public static bool isBoosted;


    /// <summary>
    /// The constructor is private, so instances come only from GetInstance.
    /// </summary>
    private GameControl()
    {
		VolumeOn = true;
        score = 0;
    }

    public static GameControl GetInstance()
    {
        if (instance == null)
            instance = new GameControl();

        return instance;
    }

    public virtual void SetPlayer(string player)
    {
        PlayerBike = player;
    }

    public virtual void AddCoins(int dollars)
    {
        coins += dollars;
    }

    public virtual void AddScore()
    {
        score++;
    }

    public virtual int GetScore()
    {
        return score;
    }

    /// <summary>
    /// Static even though instance methods change it; ResetGameData sets it back to zero.
    /// </summary>
    [NonSerialized] public static int score;
    [NonSerialized] public static int coins;

	public bool VolumeOn;
	
	public static void SetSpeedLimits(float speedIncrease){
		// The check runs before adding, so Speed can pass TopSpeed by up to one step: at 235 with
		// an increase of 10 it becomes 245, and later calls leave it there.
		if(Speed < TopSpeed)
			Speed+= speedIncrease;
	}
	
	/// <summary>
	/// PlayerBike, isBoosted and VolumeOn are left unchanged.
	/// </summary>
	public static void ResetGameData(){
		Speed = 100;
		score = 0;
        coins = 0;
		ActiveTrack = "Track2_1";
	}
}
