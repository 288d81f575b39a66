/// <summary>
/// The game's data shared across scenes.
/// </summary>
public class GameData
{
	/// <summary>
	/// The mission being played.
	/// </summary>
	public static CurrentMissionSetup GetMissionData()
	{
		return CurrentMissionSetup.Instance();
	}
}
