using UnityEngine;

/// <summary>
/// The player's profile. Every value is written to PlayerPrefs as it changes and read back by
/// LoadProfile on the next run.
/// </summary>
public class PlayerProfile
{
	private const string KEY_NAME = "profile_name";
	private const string KEY_MONEY = "profile_money";
	private const string KEY_CURRENT_CAR = "profile_current_car";

	private string m_name = string.Empty;
	private int m_money = 0;

	public string Name
	{
		get { return m_name; }
		set
		{
			m_name = value;
			PlayerPrefsExt.SetString(KEY_NAME, value);
		}
	}

	public int Money
	{
		get { return m_money; }
		set
		{
			m_money = value;
			PlayerPrefsExt.SetInt(KEY_MONEY, value);
		}
	}

	/// <summary>
	/// True once the player owns a car, chosen on the car selection screen.
	/// </summary>
	public bool GetHasCar()
	{
		return GetCurrentCar() != eCarType.car_current;
	}

	public eCarType GetCurrentCar()
	{
		return (eCarType)PlayerPrefsExt.GetInt(KEY_CURRENT_CAR, (int)eCarType.car_current);
	}

	/// <summary>
	/// The upgrade stages won beyond the first of each upgrade: 3 for each of the 12 upgrades.
	/// </summary>
	public int GetTotalUpgradeCount()
	{
		int count = 0;
		for (eUpgrade upgrade = 0; upgrade < eUpgrade.qty; upgrade++)
		{
			for (eUpgradeStage stage = eUpgradeStage.Stage2; stage <= eUpgradeStage.Stage4; stage++)
			{
				if (!UNLOCKING.IsLocked(upgrade, stage))
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// How much of the game is done, in percent.
	/// </summary>
	public int Progress
	{
		get { return GetTotalUpgradeCount() * 100 / ((int)eUpgrade.qty * 3); }
	}

	/// <summary>
	/// A new account: no name and no money yet.
	/// </summary>
	public void SetFreshAccount()
	{
		Debug.Log("Fresh profile");
		Name = string.Empty;
		Money = 0;
		PlayerPrefsExt.Save();
	}

	/// <summary>
	/// Back to a new account, with every upgrade and costume as on a fresh install.
	/// </summary>
	public void Reset()
	{
		UNLOCKING.SetFreshProfile();
		CAR_CUSTOMIZATION.SetFreshProfile();
		SetFreshAccount();
	}

	public void LoadProfile()
	{
		m_name = PlayerPrefsExt.GetString(KEY_NAME, string.Empty);
		m_money = PlayerPrefsExt.GetInt(KEY_MONEY, 0);
		Debug.Log("Profile loaded: name [" + m_name + "] money " + m_money);
	}
}
