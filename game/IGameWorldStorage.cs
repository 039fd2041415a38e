using RSG;

/// <summary>
/// Where the world is saved and loaded: documents by path, a list of stash entries at once, the
/// server's clock and the player's account.
/// </summary>
public interface IGameWorldStorage
{
	IPromise<bool> PushDataToPath(string dataPath, string jsonData);
	IPromise<bool> PushDataList(string jsonData);
	IPromise<double> FetchServerUtcMilliseconds();
	IPromise<string> FetchDocumentAtPath(string dataPath);
	IPromise<AccountDetails> FetchAccountDetails();
}
