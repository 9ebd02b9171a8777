/// <summary>
/// The race's events, sent to the GameController.
/// </summary>
public class GameEvent : DMEvent
{
	public const string RESUME_GAME = "resume_game";
	public const string PRACTICE_END = "practice_end";

	public GameEvent(string type) : base(type)
	{
	}
}
