/*
 * Holds game-wide state in one lazily created instance: the current and previous game state, the
 * play mode and the player profile. Scene names map to eGameState values by array position, so a
 * state can be turned into a scene name and back, and the loaded scene can be mapped to a state.
 * Initialize must run before Player is read, because the profile is only created there.
 */
using UnityEngine;
using System;

public class GameManager{

	/// <summary>
	/// An entry's position in this array is the integer value of its eGameState, so entries must
	/// stay in enum order. GetLevelName, GetLevelState and ForceUpdateGameState all rely on that.
	/// </summary>
	public static string[] arSceneNames = new string[] {"main_menu","select_vehicle","upgrade_vehicle","select_course","congratulations","drift_battle","game_options","leaderboards","multiplayer","race_results","shop","extra","dummy_loader","tutorial","upgrade","track_1","track_2","track_3","track_4","track_5","track_6","track_7","track_8","track_9","track_10","track_11","track_12","track_13"};

    private static GameManager INSTANCE = null;

    private PlayerProfile m_PlayerProfile;
    private eGameState m_CurrentGameState = eGameState.gamestate_none;
    private eGameState m_PreviousGameState = eGameState.gamestate_none;

    private ePlayMode m_PlayMode = ePlayMode.playmode_none;

    /// <summary>
    /// Created on first access and reused afterwards; Player stays null until Initialize has been
    /// called on this instance.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if (INSTANCE == null)
            { INSTANCE = new GameManager();}
            
            return INSTANCE;
        }
    }
     
    public eGameState GameState
    {
        get { return m_CurrentGameState; }
        set { m_CurrentGameState = value; }
    }

    public eGameState GamePrevState
    {
        get { return m_PreviousGameState; }
        set { m_PreviousGameState = value; }
    }

    public ePlayMode PlayMode
    {
        get { return m_PlayMode; }
        set { m_PlayMode = value; }
    }

    public PlayerProfile Player
    {
        get { return m_PlayerProfile; }
    }

    /// <summary>
    /// True only for states from gamestate_track_1 to gamestate_track_13 inclusive, compared as
    /// integers, so the tracks must stay contiguous in the enum.
    /// </summary>
    public bool IsPlayingLevel
    {
        get{return (int)GameState >= (int)eGameState.gamestate_track_1 && (int)GameState <= (int)eGameState.gamestate_track_13;}
    }

	public bool IsInMenu {
		// Every state ordered before gamestate_track_1 counts as a menu, except the tutorial.
		get { return (int)GameState < (int)eGameState.gamestate_track_1 && GameState != eGameState.gamestate_tutorial; }
	}

    public bool IsPracticeMode
    {
        get { return (PlayMode == ePlayMode.playmode_practice || PlayMode == ePlayMode.playmode_tutorial); }
    }

    public bool IsPlaymodeWithOpponent()
    {
        return m_PlayMode == ePlayMode.playmode_multiplayer || m_PlayMode == ePlayMode.playmode_tournament;
    }

    /// <summary>
    /// Combines device class and play mode into one index. For example, DEVICE_CLASS 1,
    /// playmode_qty 6 and a mode value of 2 give 1*6+2 = 8, which is distinct for each pair while
    /// the mode stays below playmode_qty. An unset mode is switched to career for good, so this
    /// getter can change PlayMode.
    /// </summary>
    public int GetDevicePlaymodeOffset()
    {
        if (m_PlayMode == ePlayMode.playmode_none)
        {
            Debug.LogWarning("Playmode is " + m_PlayMode + " ... Forcing career!");
            m_PlayMode = ePlayMode.playmode_career;
        }

        return ((int)CONST.DEVICE_CLASS * (int)ePlayMode.playmode_qty) + (int)m_PlayMode;
    }

    public static string GetLevelName(eGameState state)
    {
        return arSceneNames[(int)state];
    }

    /// <summary>
    /// Linear search that casts the matching index back to a state; an unknown name yields
    /// gamestate_none.
    /// </summary>
    public static eGameState GetLevelState(string levelName)
    {
        for (int k = 0; k < arSceneNames.Length; k++)
        {
            if (arSceneNames[k] == levelName)
            { return (eGameState)k; }
        }

        return eGameState.gamestate_none;
    }

    /// <summary>
    /// Order matters: the profile object must exist before the reset and fresh-account steps touch
    /// Player, and the unlock-all cheat runs only after the saved profile has been loaded.
    /// </summary>
    public void Initialize()
    {
        m_PlayerProfile = new PlayerProfile();
       
        if (CHEATS.RESET == 1)
        { Player.Reset(); GameUtil.MarkGreen(); GameUtil.UpdateCache(); }
       

        if (CONST.APP_RUN_COUNT == 1 || CHEATS.FRESH_INSTALL == 1)
        { UNLOCKING.SetFreshProfile(); CAR_CUSTOMIZATION.SetFreshProfile(); Player.SetFreshAccount(); }

        UNLOCKING.Initialize();

        UPGRADES.InitValues();

        m_PlayerProfile.LoadProfile();
         if (CHEATS.UNLOCK_EVERYTHING == 1)
        { UNLOCKING.UnlockAll(); }

        // A lite build takes the stored app type, which becomes full once IAPController.TryUpgrade
        // has saved it.
        if (CONST.APP_TYPE == eAppType.lite)
        {CONST.APP_TYPE = GAME_SETTINGS.AppType;}

        Debug.Log("App Version type: " + CONST.APP_VERSION_TYPE + " App type: " + CONST.APP_TYPE);
    }

    public void ForceUpdateGameState()
    {
        // Scenes with _lowres or _large in their names map to the same state as the base scene. If
        // no name matches, GameState is left unchanged.
        string levelName = Application.loadedLevelName;
        levelName = levelName.Replace("_lowres", "");
        levelName = levelName.Replace("_large", "");
        for (eGameState i = eGameState.gamestate_main_menu; (int)i < (int)eGameState.gamestate_qty; i++)
        {
            if (GetLevelName(i) == levelName)
            { GameState = i; break; }
        }
    }

    private void TestCases()
    {
        CHEATS.UnlockUpgradeByCategory(eUpgradeCategory.Performance);
    }

    


}
