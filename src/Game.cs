using System.Security;

/// <summary>
/// enum custom for difficulty settings
/// </summary>
public enum eGameDifficulty
{
	easy = 0,
	medium,
	hard,
	qty
}

/// <summary>
/// Implicit values before engine_fx_value run 0..11 (listen_to_own is 11). The explicit 12 equals
/// the implicit value and pins every later item. Inserting above it makes duplicate or shifted
/// values.
/// </summary>
public enum eGameSettingsItem
{
	difficulty=0,
	camera_mode,
	sensitivity_settings,
	stabilization_state,
	steering_type,//0 = accelerometer, 1 = virtual wheel
	unit_type,//0 = Mile
	
	//Will unlock gradually
	
	lb_auto_mode,
	lb_default_type,	

	bov_fx,//bov flag
	comment_sound,//commenting sound flag
	crowd_sound, //crowd sound flag
	listen_to_own,//listen music or not. this should be false paired with use_own_music

	/// <summary>
	/// Keep this explicit value: removing or adding an item above it would otherwise renumber
	/// everything after it.
	/// </summary>
	engine_fx_value=12, //engine exhaust yflag
	music_value,//music value
	sound_fx_value,//sound val pwned

	accelerator_type, //Medal type (None/Bronze/Sliver/Gold)
	throttle_style,//normac mode or throttle mode

	opacity_settings,//opacity of the screen
	hud_layout,//right left hand mode

	use_own_music,//own song playing on R&R

	show_tutorial,//Show tutorial whem user start the game

	show_upgrade_tip,
	show_unlock_upgrade_tip,// show tips for unlocking Upgrades
	show_unlock_track_tip,//show tips for unlocking tracks
	congrats_has_shown,
	reset_layout,///< used when user revert back for default layout to do some actions

	show_mm_tip,///< show multiplayer instructions
	lb_default_index,//cache default lb index
	share_post_reward,
	share_image_reward,
	language,
	latest_unlocked_track,

	apptype,/// To distinguish lite and full verison

	mm_private_host,//cache it users host 
	mm_private_join,//cache it when user join 
	CarSelect_Upgrade_Tip,
	Seetings_adjust_tip,
	/// <summary>
	/// qty counts the setting items and can size a per-item array.
	/// </summary>
	qty
}


/// <summary>
/// enum for game state
/// </summary>
public enum eGameState
{
	gamestate_none = -1,

	gamestate_main_menu = 0,
	gamestate_select_vehicle,
	gamestate_perfmods,
	gamestate_select_course,
	gamestate_congratulations,
	gamestate_drift_battle,
	gamestate_game_options,
	gamestate_leaderboards,
	gamestate_multiplayer,
	gamestate_race_results,
	gamestate_shop,
	gamestate_extra,
	gamestate_dummy_loader,
	gamestate_tutorial,
	gamestate_upgrade, 

	gamestate_track_1,
	gamestate_track_2,
	gamestate_track_3,
	gamestate_track_4,
	gamestate_track_5,
	gamestate_track_6,
	gamestate_track_7,
	gamestate_track_8,
	gamestate_track_9,
	gamestate_track_10,
	gamestate_track_11,
	gamestate_track_12,
	gamestate_track_13,

	/// <summary>
	/// gamestate_qty is 28. Adding a menu state before the tracks shifts all track state values.
	/// </summary>
	gamestate_qty
}
