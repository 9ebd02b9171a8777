/// <summary>
/// Race phases from inactive through intro, countdown, running, pause and replay to ending.
/// </summary>
public enum GameState
{
	GameInactive = 0,
	GameIntro,
	GameIntroFade,
	GameCountDownFade,
	GameCountDownStart,
	GameCountDown,
	GameRunning,
	GamePaused,
	GameReplay,
	GameFinished,
	GameEnding
}
