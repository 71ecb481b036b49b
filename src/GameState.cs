/// <summary>
/// Game stages in order, from not started (0) through paused to ended (4).
/// </summary>
public enum GameState
{
	GameNotStarted,
	GameReady,
	GameStarted,
	GamePaused,
	GameEnded
}
