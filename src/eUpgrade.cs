/// <summary>
/// Twelve upgradable parts, AirFilter 0 to WeightReduction 11; qty equals 12.
/// </summary>
public enum eUpgrade
{
	AirFilter = 0,
	Exhaust,
	ECU,
	EngineOil,
	Clutch,
	Lubricants,
	Transmission,
	Flywheel,
	Tires,
	Suspension,
	Handbrake,
	WeightReduction,
	qty
}
/// <summary>
/// Three upgrade categories numbered from 0.
/// </summary>
public enum eUpgradeCategory
{
	Performance = 0,
	DriveTrain,
	Handling,
	qty
}

/// <summary>
/// None at 0 means no stage; Stage1 to Stage4 take the values 1 to 4.
/// </summary>
public enum eUpgradeStage
{
	None = 0,
	Stage1,
	Stage2,
	Stage3,
	Stage4,
	qty
}

public enum eUpgradeType
{
	Acceleration = 0,
	TopSpeed,
	Handling,
	Braking,
	qty
}
