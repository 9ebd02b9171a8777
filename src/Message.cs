#region G_ENUMS
/// <summary>
/// qty (3) counts message keys. Values index the parts of a message.
/// </summary>
public enum eMessageKeys
{
	header = 0,
	payload,
	token,
	qty
}
/// <summary>
/// Tags are sent as their integer values, so client and server must share this exact order.
/// Appending keeps existing tags stable. Trailing comments give the direction (C client, S server,
/// B both) and the handling manager.
/// </summary>
public enum eMessageTag
{
	sending_token = 0,	   	// B,	ClientConnectionManager
	player_config,		   	// C | S,	PlayerManager
	level_info,				// C | S,	GameManager
	start_intro,			// C | S,	GameManager
	skip_intro,				// C,	GameManager
	count_down,				// C | S,	GameManager
	resume_game,			// C | S,	GameManager
	pause_game,				// C,	GameManager
	end_game,				// C | S,	GameManager
	transform_update,		// C | S,	PlayerManager
	timer_update,			// C | S,	GameManager 
	replay_done,			// C | S,	GameManager
	game_data,				// C,	GameManager
	
	qty
}
#endregion
