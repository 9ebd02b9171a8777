/// <summary>
/// Eight priority levels, 0 to 7; Max_Priority equals 8, their count.
/// </summary>
public enum MessagePriority
{
	Priority0 = 0,
	Priority1,
	Priority2,
	Priority3,
	Priority4,
	Priority5,
	Priority6,
	Priority7,

	Max_Priority
};
