/// <summary>
/// NoPopUp is last (3) and stands for the state with no popup shown.
/// </summary>
public enum PopupType{
	InfoPopup =0,
	InputPopup,
	QueryPopUp,
	NoPopUp
}
