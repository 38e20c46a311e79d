/*
 * Keeps session-wide game state in static fields: the active mode controller, the game type, the
 * in-game and pause flags, the difficulty level and shared road constants. Each Set*Controller
 * method points curController at one mode's singleton and records a GameType. Pause and Resume
 * forward to the current controller, so a controller must be set before pausing does anything.
 * Init looks up the object tagged "GameScene", so that scene must be loaded first.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Game
{
	public static Transform GameScene;

	/// <summary>
	/// 道路之间的距离
	/// </summary>
	public const float roadWidth = 2.6f;

	/// <summary>
	/// 默认出生道路
	/// </summary>
	public const HeroController.Lane defaultLane = HeroController.Lane.Middle;

	public static GameController curController;

	public static GameType gameType;

	public static bool InGame = false;

	public static Vector3 defaultBirthPos = new Vector3(0, 0.2f, -24);

    public static int hardLevel = 1;
    
    private static bool isPaused = false;
    
    public static void SetClassicController()
	{
		curController = ClassicController.Instance;
		gameType = GameType.CLASSIC;
	}

	public static void SetPVPController()
	{

	}

	public static void SetPassController()
	{
        curController = PassController.Instance;
		gameType = GameType.PASS;
        SetLowRate();
    }

    public static void SetRobController()
    {
        curController = RobGoldController.Instance;
        gameType = GameType.PASS;
        SetLowRate();
    }

    public static void SetRobTimeController()
	{
		curController = RobTimeController.Instance;
		gameType = GameType.PASS;
        SetLowRate();
    }

	public static void SetGoldRankController()
	{
		curController = GoldRankController.Instance;
		gameType = GameType.PASS;
        SetLowRate();
    }

    public static void SetHardController()
    {
        curController = PassController.Instance;
        gameType = GameType.HARD;
        SetHighRate();
    }

    public static void SetGuideController()
    {
        curController = GuideController.Instance;
        gameType = GameType.PASS;
        SetLowRate();
    }

    private static void SetLowRate()
    {
    }

    private static void SetHighRate()
    {
    }

    public static void SetInGame(bool value)
	{
		Debug.LogWarning("value:"+value);
		InGame = value;
		// Leaving the game drops the pause flag, so Pause is not refused at the start of the next
		// session.
		if (!value) isPaused = false;
	}

    public static void LevelHardUP()
    {
        hardLevel++;
    }

    public static void LevelHardReset()
    {
        hardLevel = 1;
    }

	public enum GameType
	{
		CLASSIC = 0,
		PASS = 1,
		HARD = 2,
		PVP = 3,
		/// <summary>
		/// Pve and Star take the next implicit values, 4 and 5, while TeamRelay is set to 0 and so
		/// compares equal to CLASSIC.
		/// </summary>
		Pve, Star, TeamRelay = CLASSIC,
	}

	public static void Init()
	{
		GameScene = GameObject.FindWithTag("GameScene").transform;

		AES.InitDefaultKeyIV();
	}

	public static bool Pause()
	{
		// A second Pause returns false until Resume or SetInGame(false) clears isPaused.
		if(!isPaused && curController != null && InGame)
		{
			isPaused = true;
			curController.GamePause();
			AndroidInterface.Instance.GamePause();
			return true;
		}

		return false;
	}

	public static void Resume()
	{
        // Time scale is restored even when no controller is set or the game is not running;
        // isPaused is cleared only when both conditions hold.
        Time.timeScale = 1;
		if (curController != null && InGame)
		{
			isPaused = false;
			curController.CancelPause();
		}
	}
}
