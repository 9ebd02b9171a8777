/// <summary>
/// The car upgrades: four of each category, in the order of eUpgrade (engine parts, drive train,
/// then handling).
/// </summary>
public static class UPGRADES
{
	private const int UPGRADES_PER_CATEGORY = 4;

	private static eUpgradeCategory[] m_category;

	public static void InitValues()
	{
		m_category = new eUpgradeCategory[(int)eUpgrade.qty];
		for (int i = 0; i < m_category.Length; i++)
		{
			m_category[i] = (eUpgradeCategory)(i / UPGRADES_PER_CATEGORY);
		}
	}

	public static eUpgradeCategory GetUpgradeCategory(eUpgrade upgrade)
	{
		return m_category[(int)upgrade];
	}
}
