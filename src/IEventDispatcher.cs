/// <summary>
/// Contract for adding, dispatching and removing listeners keyed by an event type string.
/// </summary>
public interface IEventDispatcher
{
	void addEventListener(string type, CallBack func); 
	bool dispatchEvent(DMEvent evt);
	bool removeEventListener(string type, CallBack func);
}
