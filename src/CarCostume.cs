/// <summary>
/// The look of one car: the index chosen for each part and colour.
/// </summary>
public class CarCostume
{
	public int bodyColor;
	public int bodyKit;
	public int spoiler;
	public int wheel;
	public int wheelColor;
	public int windowColor;
}
