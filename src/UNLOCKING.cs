using System.Collections.Generic;

/// <summary>
/// Which stage of each upgrade the player may buy: Stage1 from the start, the others once won.
/// Kept in PlayerPrefs.
/// </summary>
public static class UNLOCKING
{
	private const string KEY_UPGRADE_UNLOCK = "upgrade_unlock_";

	private static eUpgradeStage[] m_unlockedStage = new eUpgradeStage[(int)eUpgrade.qty];

	/// <summary>
	/// The upgrades each race track gives, by unlock order, for its gold, silver and bronze
	/// medal: three upgrades a track, so that each upgrade's three stages come from three tracks.
	/// </summary>
	public static eUpgrade[][] UPGRADE_UNLOCK = new eUpgrade[][]
	{
		new eUpgrade[] { eUpgrade.AirFilter, eUpgrade.Clutch, eUpgrade.Tires },
		new eUpgrade[] { eUpgrade.Exhaust, eUpgrade.Lubricants, eUpgrade.Suspension },
		new eUpgrade[] { eUpgrade.ECU, eUpgrade.Transmission, eUpgrade.Handbrake },
		new eUpgrade[] { eUpgrade.EngineOil, eUpgrade.Flywheel, eUpgrade.WeightReduction },
		new eUpgrade[] { eUpgrade.AirFilter, eUpgrade.Clutch, eUpgrade.Tires },
		new eUpgrade[] { eUpgrade.Exhaust, eUpgrade.Lubricants, eUpgrade.Suspension },
		new eUpgrade[] { eUpgrade.ECU, eUpgrade.Transmission, eUpgrade.Handbrake },
		new eUpgrade[] { eUpgrade.EngineOil, eUpgrade.Flywheel, eUpgrade.WeightReduction },
		new eUpgrade[] { eUpgrade.AirFilter, eUpgrade.Clutch, eUpgrade.Tires },
		new eUpgrade[] { eUpgrade.Exhaust, eUpgrade.Lubricants, eUpgrade.Suspension },
		new eUpgrade[] { eUpgrade.ECU, eUpgrade.Transmission, eUpgrade.Handbrake },
		new eUpgrade[] { eUpgrade.EngineOil, eUpgrade.Flywheel, eUpgrade.WeightReduction }
	};

	/// <summary>
	/// Each track's leaderboard on Play Games, and its name in analytics.
	/// </summary>
	public static Dictionary<eTrack, string> GC_KEYS = Keys("leaderboard_");
	public static Dictionary<eTrack, string> TRACK_ANALYTICS_KEY = Keys("Track_");

	private static Dictionary<eTrack, string> Keys(string prefix)
	{
		Dictionary<eTrack, string> keys = new Dictionary<eTrack, string>();
		for (eTrack track = 0; track < eTrack.qty; track++)
		{
			keys[track] = prefix + track;
		}
		return keys;
	}

	public static void SetFreshProfile()
	{
		for (eUpgrade upgrade = 0; upgrade < eUpgrade.qty; upgrade++)
		{
			Store(upgrade, eUpgradeStage.Stage1);
		}
	}

	public static void Initialize()
	{
		for (eUpgrade upgrade = 0; upgrade < eUpgrade.qty; upgrade++)
		{
			m_unlockedStage[(int)upgrade] = (eUpgradeStage)PlayerPrefsExt.GetInt(KEY_UPGRADE_UNLOCK + upgrade, (int)eUpgradeStage.Stage1);
		}
	}

	public static void UnlockAll()
	{
		for (eUpgrade upgrade = 0; upgrade < eUpgrade.qty; upgrade++)
		{
			Store(upgrade, eUpgradeStage.Stage4);
		}
	}

	public static bool IsLocked(eUpgrade upgrade, eUpgradeStage stage)
	{
		return stage > m_unlockedStage[(int)upgrade];
	}

	/// <summary>
	/// Unlocks that stage and every one below it.
	/// </summary>
	public static void UnlockUpgrade(eUpgrade upgrade, eUpgradeStage stage)
	{
		if (IsLocked(upgrade, stage))
		{
			Store(upgrade, stage);
		}
	}

	private static void Store(eUpgrade upgrade, eUpgradeStage stage)
	{
		m_unlockedStage[(int)upgrade] = stage;
		PlayerPrefsExt.SetInt(KEY_UPGRADE_UNLOCK + upgrade, (int)stage);
	}
}
