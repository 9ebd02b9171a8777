/// <summary>
/// An event sent through an IEventDispatcher; listeners are found by its type string.
/// </summary>
public class DMEvent
{
	public string type;

	public DMEvent(string type)
	{
		this.type = type;
	}
}
