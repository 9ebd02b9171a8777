/// <summary>
/// Room visibility and the steps of a network connection, each closed by qty.
/// </summary>
public enum eConnectionMode
{
	Public = 0,
	Private,
	qty
}
public enum eConnectionState
{
	Undefine = 0,
	Connecting,
	JoiningRoom,
	Connected,
	Dosconnected,
	qty
}
