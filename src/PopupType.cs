/// <summary>
/// NoPopUp is last (6) and stands for the state with no popup shown.
/// </summary>
public enum PopupType{
	InfoPopup =0,
	InputPopup,
	QueryPopUp,
	User_Time_Out,
	RoadRage_ConfirmPopup,
	FIRST_POPUP,
	NoPopUp
}
