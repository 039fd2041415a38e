/// <summary>
/// The player's account as the world storage reports it. Offline storage has no account server, so
/// it answers with a fixed stand-in account.
/// </summary>
public class AccountDetails
{
	public string userId;
	public float latitude;
	public float longitude;

	/// <summary>
	/// The offline account: a local player placed in Charlottetown.
	/// </summary>
	public static AccountDetails FakeCharlottetown
	{
		get { return new AccountDetails { userId = "local", latitude = 46.2f, longitude = -63.1f }; }
	}
}
