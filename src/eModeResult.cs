/// <summary>
/// How a game mode ended, as ModeResults.GetResult reports it.
/// </summary>
public enum eModeResult
{
	FAILED,
	PARTIAL_SUCCESS,
	SUCCESS,
}
