/// <summary>
/// Each car's costume, kept in PlayerPrefs as its part indices in the order of CarCostume.
/// </summary>
public static class CAR_CUSTOMIZATION
{
	private const string KEY_COSTUME = "costume_";

	public static void SetFreshProfile()
	{
		for (eCarType car = 0; car < eCarType.car_qty; car++)
		{
			// Each car starts with part 0 in all six slots, in the order GetCarCostume reads them.
			PlayerPrefsExt.SetString(KEY_COSTUME + car, "0,0,0,0,0,0");
		}
	}

	public static CarCostume GetCarCostume(eCarType car)
	{
		// A car never saved reads as the same six zeros; a stored value needs at least six
		// comma-separated integers, or the parses below throw.
		string[] parts = PlayerPrefsExt.GetString(KEY_COSTUME + car, "0,0,0,0,0,0").Split(',');
		CarCostume costume = new CarCostume();
		costume.bodyColor = int.Parse(parts[0]);
		costume.bodyKit = int.Parse(parts[1]);
		costume.spoiler = int.Parse(parts[2]);
		costume.wheel = int.Parse(parts[3]);
		costume.wheelColor = int.Parse(parts[4]);
		costume.windowColor = int.Parse(parts[5]);
		return costume;
	}

	public static int GetPlayerCarColorIndex(eCarType car)
	{
		// Only the paint index of the stored costume.
		return GetCarCostume(car).bodyColor;
	}
}
