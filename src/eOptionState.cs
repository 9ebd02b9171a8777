/// <summary>
/// option states
/// </summary>
public enum eOptionState
{
	None = 0,
	GameSettingsState,
	AudioSettingsState,
	ProfileState,
	LanguageState,
	qty
}
