using UnityEngine;

public static class Selvavik
{
	/// <summary>
	/// True when the developer on this computer (a SelvavikUserListData user whose computers name
	/// it) asked for less verbose logging. No list, or nobody on this computer, means false.
	/// </summary>
	public static bool UserWouldLikeLessSpam()
	{
		SelvavikUserListData list = SelvavikUserListData.Instance;
		if (list == null)
		{
			return false;
		}
		foreach (SelvavikUserData user in list.users)
		{
			if (user.computers.Contains(SystemInfo.deviceName))
			{
				return user.lessVerboseLogging;
			}
		}
		return false;
	}
}
