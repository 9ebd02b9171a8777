/// <summary>
/// A listener of an IEventDispatcher, called with the event it was added for.
/// </summary>
public delegate void CallBack(DMEvent evt);
