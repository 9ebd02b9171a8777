/// <summary>
/// this enum is used by skidmarks
/// </summary>
public enum eSkidmark
{
	skidmark_fl = 0,
	skidmark_fr,
	skidmark_rl,
	skidmark_rr,
	skidmark_qty,
}
