using System;
using System.Collections.Generic;
using System.IO;
using Brasarix;
using LitJson;
using UnityEngine;

/// <summary>
/// The world's save, on the Persistence prefab. A save is a list of stash entries, one document per
/// path: the player's record (CheevoStorageObject), the shrines and the fermions as their storage objects,
/// the entanglement field's circles, the player's progress and the user's settings. SaveWorld
/// writes them all through the world storage (files in the save folder); LoadWorld reads them back,
/// and a missing or broken save makes a new world.
/// </summary>
public class BrasarixWorldPersistence : MonoBehaviour
{
	public class StashEntry
	{
		public string path;
		public string saveData;
	}

	/// <summary>
	/// The player's progress that no other record holds (XP, quests, item counts), and when it was saved.
	/// </summary>
	public class ProgressStorageObject
	{
		public long saveSeconds;
		public int xpScore;
		public QuestManager.StorageObject quests;
		public Dictionary<string, int> items;
	}

	public const string CheevosPath = "cheevos";
	public const string ShrinesPath = "shrines";
	public const string FermionsPath = "fermions";
	public const string ProgressPath = "progress";
	public const string EntanglementPath = "entanglement";
	public const string UserInfoPath = "userinfo";
	static readonly string[] WorldPaths = { CheevosPath, ShrinesPath, FermionsPath, EntanglementPath, ProgressPath };

	[Tooltip("Folder of the save, inside the save folder")]
	public string saveFolder = "world";
	public bool disableSave;

	IGameWorldStorage storage;

	/// <summary>
	/// The player's record: times played, events, level, the world's seed and noise. A new world has
	/// a fresh one, with no seed yet.
	/// </summary>
	public InternalCheevos CheevoStorageObject { get; private set; }
	public List<PocoShrine.StorageObject> ShrineStorageObjects { get; private set; }
	public List<PocoFermion.StorageObject> FermionStorageObjects { get; private set; }
	public EntanglementField.StorageObject EntanglementStorageObject { get; private set; }
	public ProgressStorageObject Progress { get; private set; }
	public UserInfoStorageObject UserInfo { get; private set; }
	public bool WorldWasLoaded { get; private set; }

	IGameWorldStorage Storage
	{
		get
		{
			if (storage == null)
			{
				storage = new FileGameWorldStorage(Path.Combine(Application.persistentDataPath, saveFolder), disableSave);
			}
			return storage;
		}
	}

	/// <summary>
	/// Reads the saved world, then calls onLoaded: true with a save read, false when there was none
	/// or it was broken and a new world begins.
	/// </summary>
	public void LoadWorld(Action<bool> onLoaded)
	{
		FetchNext(0, new Dictionary<string, string>(), onLoaded);
	}

	void FetchNext(int index, Dictionary<string, string> documents, Action<bool> onLoaded)
	{
		if (index == WorldPaths.Length)
		{
			FetchUserInfo(documents, onLoaded);
			return;
		}
		string path = WorldPaths[index];
		bool fetched = false;
		Storage.FetchDocumentAtPath(path).Then(json =>
		{
			fetched = true;
			documents[path] = json;
			FetchNext(index + 1, documents, onLoaded);
		}).Catch(ex =>
		{
			if (fetched)
			{
				Debug.LogException(ex);
				return;
			}
			Debug.Log("#save#no saved " + path + ": a new world begins");
			NewWorld();
			onLoaded(false);
		}).Done();
	}

	/// <summary>
	/// The user's settings are read when they were saved; the world loads without them.
	/// </summary>
	void FetchUserInfo(Dictionary<string, string> documents, Action<bool> onLoaded)
	{
		bool answered = false;
		Storage.FetchDocumentAtPath(UserInfoPath).Then(json =>
		{
			documents[UserInfoPath] = json;
			answered = true;
			onLoaded(ReadWorld(documents));
		}).Catch(ex =>
		{
			if (answered)
			{
				Debug.LogException(ex);
				return;
			}
			answered = true;
			onLoaded(ReadWorld(documents));
		}).Done();
	}

	bool ReadWorld(Dictionary<string, string> documents)
	{
		try
		{
			var cheevos = JsonMapper.ToObject<InternalCheevos>(documents[CheevosPath]);
			var shrines = JsonMapper.ToObject<PocoManager.PocoShrineStorageListWrapper>(documents[ShrinesPath]).shrineList;
			var fermions = JsonMapper.ToObject<PocoManager.FermionStorageListWrapper>(documents[FermionsPath]).fermionList;
			var entanglement = JsonMapper.ToObject<EntanglementField.StorageObject>(documents[EntanglementPath]);
			var progress = JsonMapper.ToObject<ProgressStorageObject>(documents[ProgressPath]);
			if (cheevos == null || progress == null || entanglement == null)
			{
				throw new JsonException("an empty document");
			}
			CheevoStorageObject = cheevos;
			ShrineStorageObjects = shrines ?? new List<PocoShrine.StorageObject>();
			FermionStorageObjects = fermions ?? new List<PocoFermion.StorageObject>();
			EntanglementStorageObject = entanglement;
			Progress = progress;
			WorldWasLoaded = true;
			UserInfo = ReadUserInfo(documents);
			Debug.Log("#save#world loaded: " + ShrineStorageObjects.Count + " shrines, " + FermionStorageObjects.Count + " fermions");
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogWarning("#save#the saved world is broken (" + ex.Message + "): a new world begins");
			NewWorld();
			return false;
		}
	}

	/// <summary>
	/// The saved user settings, or null when there are none or they are broken.
	/// </summary>
	static UserInfoStorageObject ReadUserInfo(Dictionary<string, string> documents)
	{
		string json;
		if (!documents.TryGetValue(UserInfoPath, out json))
		{
			return null;
		}
		try
		{
			return JsonMapper.ToObject<UserInfoStorageObject>(json);
		}
		catch (Exception ex)
		{
			Debug.LogWarning("#save#the saved user settings are broken: " + ex.Message);
			return null;
		}
	}

	void NewWorld()
	{
		CheevoStorageObject = new InternalCheevos();
		ShrineStorageObjects = new List<PocoShrine.StorageObject>();
		FermionStorageObjects = new List<PocoFermion.StorageObject>();
		EntanglementStorageObject = null;
		Progress = new ProgressStorageObject();
		UserInfo = null;
		WorldWasLoaded = false;
	}

	/// <summary>
	/// Writes the world as it is now: every shrine and fermion of the PocoManager, the entanglement
	/// field, the player's record and progress, and the user's settings when the services that hold
	/// them are there.
	/// </summary>
	public void SaveWorld(int playerLevel, int xpScore, long nowSeconds)
	{
		if (CheevoStorageObject == null)
		{
			NewWorld();
		}
		CheevoStorageObject.playerLevel = playerLevel;

		var entries = new List<StashEntry>
		{
			new StashEntry { path = CheevosPath, saveData = CheevoStorageObject.ToStorageString() },
			new StashEntry { path = ShrinesPath, saveData = PocoManager.Instance().SerialiseShrinesAsJson() },
			new StashEntry { path = FermionsPath, saveData = PocoManager.Instance().SerialiseFermionsAsJson() },
			new StashEntry { path = EntanglementPath, saveData = JsonMapper.ToJson(EntanglementField.Instance().ToStorageObject()) },
			new StashEntry { path = ProgressPath, saveData = JsonMapper.ToJson(new ProgressStorageObject { saveSeconds = nowSeconds, xpScore = xpScore,
				quests = QuestManager.Instance() ? QuestManager.Instance().ToStorageObject() : null, items = StorageRuntimeManager.Instance().ToStorageObject() }) }
		};
		if (LocationServicesBehaviour.Instance && AudioManager.Instance() && EngagementManager.Instance)
		{
			var userInfo = new UserInfoStorageObject();
			userInfo.FillData();
			entries.Add(new StashEntry { path = UserInfoPath, saveData = userInfo.ToStorageString() });
		}

		Storage.PushDataList(JsonMapper.ToJson(entries)).Then(saved =>
		{
			Debug.Log("#save#world saved: " + entries.Count + " documents");
		}).WithDefaultErrorHandling().Done();
	}
}
