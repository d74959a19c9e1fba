/*
 * Keeps achievements by ID in a lazily created singleton. The one entry is a binary achievement
 * that Unlock marks unlocked.
 */
using System.Collections.Generic;

public class Achievement
{
	protected bool m_bUnlocked;

	public bool IsUnlocked()
	{
		return m_bUnlocked;
	}
}

public class Achievement_Binary : Achievement
{
	public void Unlock()
	{
		m_bUnlocked = true;
	}
}

public class PTAchievements
{
	private static PTAchievements s_Instance = null;

	private Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>
	{
		{ "Achievement_NewToys", new Achievement_Binary() }
	};

	public static PTAchievements GetInstance()
	{
		if (s_Instance == null)
			s_Instance = new PTAchievements();
		return s_Instance;
	}

	public Achievement GetAchievement(string strID)
	{
		Achievement achievement;
		// TryGetValue leaves null for an unknown ID, so callers get null rather than an exception.
		m_Achievements.TryGetValue(strID, out achievement);
		return achievement;
	}
}
