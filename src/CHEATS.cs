/// <summary>
/// Developer switches, all off in a release build. RESET also marks the licence as passed, so it
/// must stay 0.
/// </summary>
public static class CHEATS
{
	public const int RESET = 0;
	public const int FRESH_INSTALL = 0;
	public const int UNLOCK_EVERYTHING = 0;

	public static void UnlockUpgradeByCategory(eUpgradeCategory category)
	{
		for (eUpgrade upgrade = 0; upgrade < eUpgrade.qty; upgrade++)
		{
			if (UPGRADES.GetUpgradeCategory(upgrade) == category)
			{
				UNLOCKING.UnlockUpgrade(upgrade, eUpgradeStage.Stage4);
			}
		}
	}
}
