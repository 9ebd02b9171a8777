/// <summary>
/// Tournament rounds in order, none then quater_final, semi_final and final; qty is 4.
/// </summary>
public enum eTournamentStage
{
	none,
	quater_final,
	semi_final,
	final,

	qty
}
