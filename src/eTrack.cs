/// <summary>
/// This enum defines the type of tracks available in the game
/// </summary>
public enum eTrack
{
	current = -1,

	canyon2 = 0,
	sanfrancisco2 = 1,
	japan2 = 2,
	sanfrancisco3 = 3,
	alps2 = 4,
	alps1 = 5,
	canyon3 = 6,
	alps3 = 7,
	japan1 = 8,
	sanfrancisco1 = 9,
	japan3 = 10,
	canyon1 = 11,
	parking = 12,

	/// <summary>
	/// qty is 13, matching the 13 track entries in eItemKeys and eGameState.
	/// </summary>
	qty
};
