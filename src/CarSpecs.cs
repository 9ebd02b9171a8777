/// <summary>
/// What the game knows of one car model: the engine its sounds are made for.
/// </summary>
public class CarSpecs
{
	public eCarSoundType CarSoundType;

	public CarSpecs(eCarSoundType soundType)
	{
		CarSoundType = soundType;
	}
}
