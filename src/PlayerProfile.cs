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
	private const string KEY_EMAIL = "profile_email";
	private const string KEY_FB_EMAIL = "profile_fb_email";
	private const int MAX_NAME_LENGTH = 12;
	private const string KEY_UNLOCK_ALL = "profile_unlock_all_";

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

	public string Email
	{
		get { return PlayerPrefsExt.GetString(KEY_EMAIL, string.Empty); }
		set { PlayerPrefsExt.SetString(KEY_EMAIL, value); }
	}

	/// <summary>
	/// The e-mail address of the player's Facebook account, once the server took it.
	/// </summary>
	public string FBemail
	{
		get { return PlayerPrefsExt.GetString(KEY_FB_EMAIL, string.Empty); }
		set { PlayerPrefsExt.SetString(KEY_FB_EMAIL, value); }
	}

	/// <summary>
	/// Letters, digits, spaces and - _ . only, 1 to 12 of them.
	/// </summary>
	public static bool IsValidPlayerName(string name)
	{
		if (string.IsNullOrEmpty(name) || name.Trim().Length == 0 || name.Length > MAX_NAME_LENGTH)
		{
			return false;
		}
		return GameUtil.ValidateName(name) == name.Trim();
	}

	/// <summary>
	/// True once the player gave a name of their own.
	/// </summary>
	public bool IsUpdatedName
	{
		get { return IsValidPlayerName(Name); }
	}

	/// <summary>
	/// The upgrades of that category bought at once with "unlock all", one bit each; 63 is all of
	/// them.
	/// </summary>
	public int GetUnlockAllCount(eUpgradeCategory category)
	{
		return PlayerPrefsExt.GetInt(KEY_UNLOCK_ALL + category, 0);
	}

	public long CareerTotal
	{
		get { return SCORE.CareerTotal; }
	}

	public int EventWon
	{
		get { return SCORE.EventWon; }
	}

	public int TotalAchievement
	{
		get
		{
			int count = 0;
			for (eTrack track = 0; track < eTrack.qty; track++)
			{
				count += ACHIEVEMENT.GetAchievementCount(track);
			}
			return count;
		}
	}

	/// <summary>
	/// The tracks unlocked beyond the first.
	/// </summary>
	public int TotalUnlockedTrack
	{
		get
		{
			int count = 0;
			for (int i = 1; i < TRACKS.GetProgressTotal(); i++)
			{
				count += TRACKS.IsTrackLocked(i) ? 0 : 1;
			}
			return count;
		}
	}

	/// <summary>
	/// The cars unlocked beyond the first.
	/// </summary>
	public int TotalUnlockedCar
	{
		get
		{
			int count = 0;
			for (int i = 1; i < CAR_SPECS.GetProgressTotal(); i++)
			{
				count += CAR_SPECS.IsCarLocked(i) ? 0 : 1;
			}
			return count;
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
	/// How much of the game is done, in percent: the achievements (five a track), the tracks and
	/// cars unlocked beyond the first, and the upgrade stages won.
	/// </summary>
	public int Progress
	{
		get
		{
			int done = TotalAchievement + TotalUnlockedTrack + TotalUnlockedCar + GetTotalUpgradeCount();
			int total = TRACKS.GetProgressTotal() * 5 + (TRACKS.GetProgressTotal() - 1) + (CAR_SPECS.GetProgressTotal() - 1) + (int)eUpgrade.qty * 3;
			return done * 100 / total;
		}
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
	/// Back to a new account, with every upgrade, costume, unlocked track and car, track record,
	/// upgrade granted for a medal and event won as on a fresh install. Bought items stay.
	/// </summary>
	public void Reset()
	{
		UNLOCKING.SetFreshProfile();
		CAR_CUSTOMIZATION.SetFreshProfile();
		TRACKS.SetFreshProfile();
		CAR_SPECS.SetFreshProfile();
		for (eTrack track = 0; track < eTrack.qty; track++)
		{
			PlayerPrefsExt.SetInt(eScoreKey.medal + "_" + track, (int)eMedal.none);
			PlayerPrefsExt.SetString(eScoreKey.highscore + "_" + track, "0");
			PlayerPrefsExt.SetInt(ACHIEVEMENT.KEY_ACHIEVEMENT + track, 0);
			for (eMedal medal = eMedal.bronze; medal < eMedal.qty; medal++)
			{
				PlayerPrefsExt.SetInt(eScoreKey.upgrade_unlock + "_" + track + "_" + medal, 0);
			}
		}
		SCORE.EventWon = 0;
		SetFreshAccount();
	}

	public void LoadProfile()
	{
		m_name = PlayerPrefsExt.GetString(KEY_NAME, string.Empty);
		m_money = PlayerPrefsExt.GetInt(KEY_MONEY, 0);
		Debug.Log("Profile loaded: name [" + m_name + "] money " + m_money);
	}
}
