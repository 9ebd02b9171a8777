/// <summary>
/// Which stage of each upgrade the player may buy: Stage1 from the start, the others once won.
/// Kept in PlayerPrefs.
/// </summary>
public static class UNLOCKING
{
	private const string KEY_UPGRADE_UNLOCK = "upgrade_unlock_";

	private static eUpgradeStage[] m_unlockedStage = new eUpgradeStage[(int)eUpgrade.qty];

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
