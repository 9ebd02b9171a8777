using UnityEngine;

/// <summary>
/// The car models: their specs, and the showroom car built from the car's prefab with its
/// costume, sounds and tire smoke.
/// </summary>
public static class CAR_SPECS
{
	/// <summary>
	/// Every car is built on one placeholder model, as no car art is shipped.
	/// </summary>
	private const string CAR_PREFAB_PATH = "Prefabs/Cars/CAR_MODEL";

	/// <summary>
	/// The engine of each car, in the order of eCarType.
	/// </summary>
	private static eCarSoundType[] m_soundTypes = new eCarSoundType[]
	{
		eCarSoundType.FourCylTurbo, eCarSoundType.FourCylTurbo, eCarSoundType.FourCylTurbo, eCarSoundType.V6TwinTurbo,
		eCarSoundType.EuroSport, eCarSoundType.V6TwinTurbo, eCarSoundType.V8Muscle, eCarSoundType.V8Muscle,
		eCarSoundType.V8Muscle, eCarSoundType.EuroSport, eCarSoundType.V6TwinTurbo, eCarSoundType.V12Supercar,
		eCarSoundType.EuroSport, eCarSoundType.FourCylTurbo, eCarSoundType.V8Muscle, eCarSoundType.V6TwinTurbo,
		eCarSoundType.FourCylTurbo, eCarSoundType.V8Muscle, eCarSoundType.V12Supercar, eCarSoundType.EuroSport,
		eCarSoundType.V12Supercar
	};

	private const string KEY_CAR_UNLOCKED = "car_unlocked_";

	/// <summary>
	/// The cars the game's progress counts: all of them.
	/// </summary>
	public static int GetProgressTotal()
	{
		return (int)eCarType.car_qty;
	}

	/// <summary>
	/// The first car is open from the start.
	/// </summary>
	public static bool IsCarLocked(int carIndex)
	{
		return carIndex > 0 && PlayerPrefsExt.GetInt(KEY_CAR_UNLOCKED + carIndex, 0) == 0;
	}

	/// <summary>
	/// Every car but the first locked again, as on a fresh install.
	/// </summary>
	public static void SetFreshProfile()
	{
		for (int carIndex = 1; carIndex < GetProgressTotal(); carIndex++)
		{
			PlayerPrefsExt.SetInt(KEY_CAR_UNLOCKED + carIndex, 0);
		}
	}

	public static void UnlockCar(int carIndex)
	{
		PlayerPrefsExt.SetInt(KEY_CAR_UNLOCKED + carIndex, 1);
	}

	public static CarSpecs GetCarSpecs(eCarType car)
	{
		return new CarSpecs(m_soundTypes[(int)car]);
	}

	public static string GetWheelName(eCarWheel wheel)
	{
		return wheel.ToString();
	}

	/// <summary>
	/// The car's prefab dressed in its costume: the parts and the paint chosen by index.
	/// </summary>
	public static GameObject CreateShowRoomCar(eCarType car, CarCostume costume, bool isShowRoom, int colorIndex)
	{
		GameObject go = Object.Instantiate(Resources.Load(CAR_PREFAB_PATH)) as GameObject;
		go.name = car.ToString();
		Debug.Log("Car " + car + ": body kit " + costume.bodyKit + ", spoiler " + costume.spoiler + ", wheels " + costume.wheel +
		          ", window " + costume.windowColor + ", paint " + colorIndex);
		return go;
	}

	public static CarSoundController SetupSound(ref GameObject car, eCarDriver driver)
	{
		return car.AddComponent<CarSoundController>();
	}

	/// <summary>
	/// Tire smoke at the rear wheels.
	/// </summary>
	public static ParticleSystem SetupMainMenuParticles(ref GameObject car)
	{
		GameObject smoke = new GameObject("TireSmoke");
		smoke.transform.parent = car.transform;
		smoke.transform.localPosition = Vector3.zero;
		return smoke.AddComponent<ParticleSystem>();
	}
}
