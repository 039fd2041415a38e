/*
 * Checks the running world from outside by driving the game host and reading its log or the poco
 * registry. A start from the seed should show terrain, shrines and fermions. A saved world should
 * reload in place, and a broken save should start a new game. The registry, factory, file storage,
 * records, object counter and shelter requirement are each exercised against a world given three
 * seconds to settle.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The world: its start from the seed, its save and reload, the poco registry and factory, the file storage and the records.</summary>
public class WorldTests : GameTest
{
	/// <summary>
	/// Shrines are keyed by name and position and sorted, so two worlds compare equal whatever
	/// order the registry returns them in.
	/// </summary>
	static string Shrines() => string.Join("\n", PocoManager.Instance().GetPocoOfType<PocoShrine>().Select(s => s.Data.name + s.Position).OrderBy(s => s));
	/// <summary>
	/// Sorting by x lets the reloaded fermions be paired one-to-one by zip, provided their small
	/// wander does not swap their x order.
	/// </summary>
	static Vector3[] Fermions() => PocoManager.Instance().GetPocoOfType<PocoFermion>().Select(f => f.Position).OrderBy(p => p.x).ToArray();

	[Fact]
	public void NewGameShowsTheTerrainTheShrinesAndTheFermions()
	{
		Host.Run("wait 3\nshow\n");
		string log = Log.ToString();
		Assert.Contains("TerrainChunk Chunk: (1,1)", log);
		Assert.Contains("ShrineBehaviour,ShrineLevelUp KnowledgeTree (0.0, ", log);
		Assert.Contains("ShrineBehaviour MeteorCrater", log);
		Assert.Contains("FermionBehaviour,FermionAnimEventHandler,DraggableObject,InventoryItemDropTarget Fermion_UP (", log);
	}

	[Fact]
	public void SavedWorldComesBackInPlaceAndABrokenSaveStartsANewGame()
	{
		Host.Wait(3f);
		string shrines = Shrines();
		var fermions = Fermions();
		Restart();
		Host.Wait(3f);
		Assert.Contains("world loaded", Log.ToString());
		Assert.Equal(shrines, Shrines());
		Assert.Equal(fermions.Length, Fermions().Length);
		// Fermions wander a little while the game starts again.
		Assert.All(fermions.Zip(Fermions()), p => Assert.True(Vector3.Distance(p.First, p.Second) < 2f, p.ToString()));

		Host.Quit();
		// The game is quit first, then every save file under the world folder is replaced with
		// unparsable text, so the next start must fall back.
		foreach (var file in Directory.GetFiles(Path.Combine(Application.persistentDataPath, "world"))) File.WriteAllText(file, "{ broken");
		Restart();
		Host.Wait(3f);
		// Splitting on the phrase and subtracting one counts its occurrences: one from the first
		// fresh start and one from the broken save gives 2.
		Assert.Equal(2, Log.ToString().Split("a new world begins").Length - 1);
		// A new world may place shrines differently, so only their number is compared.
		Assert.Equal(shrines.Split('\n').Length, Shrines().Split('\n').Length);
	}

	[Fact]
	public void RegistryFindsPocosByIdTypeAndFunction()
	{
		Host.Wait(3f);
		var pocos = PocoManager.Instance();
		var tree = pocos.GetEntanglementShrine();
		Assert.Equal("KnowledgeTree", tree.Data.name);
		Assert.Same(tree, pocos.GetPocoById(tree.Id));
		Assert.Same(tree, pocos.GetPocoShrinesWithFunction<PocoEntanglementShrineFunction>().Single());
		Assert.Same(tree.GetFunction<PocoEntanglementShrineFunction>(), pocos.GetPocoShrineFunction<PocoEntanglementShrineFunction>());
		Assert.Null(pocos.GetPocoById(Guid.NewGuid()));
		// After removal the id no longer resolves and the tree is gone from the serialised shrine
		// list, though the list key remains.
		pocos.Remove(tree);
		Assert.Null(pocos.GetPocoById(tree.Id));
		Assert.Contains("\"shrineList\"", pocos.SerialiseShrinesAsJson());
		Assert.DoesNotContain("KnowledgeTree", pocos.SerialiseShrinesAsJson());
		Assert.Contains("\"fermionList\"", pocos.SerialiseFermionsAsJson());
	}

	[Fact]
	public void FactoryBuildsAShrineFromDataOrRecordAndShowsItsPrefab()
	{
		Host.Wait(3f);
		var data = Resources.Load<ShrineData>("Shrines/MeteorCrater");
		var made = (PocoShrine)Poco.Factory.CreateFromData(data, new Vector3(10f, 10f, 10f), 90f);
		// The asserts on the game object follow one host step.
		Host.Step();
		Assert.Same(made, PocoManager.Instance().GetPocoById(made.Id));
		Assert.Equal(new Vector3(10f, 10f, 10f), made.GameObject.transform.position);
		Assert.NotNull(made.GameObject.GetComponent<ShrineBehaviour>());

		// The record is taken before destruction; rebuilding from it restores the id, the angle
		// and the very same ShrineData asset.
		var record = made.ToStorageObject();
		Poco.Factory.DestroyPoco(made);
		Assert.Null(PocoManager.Instance().GetPocoById(made.Id));
		var back = (PocoShrine)Poco.Factory.CreateFromStorageObject(record);
		Assert.Equal(made.Id, back.Id);
		Assert.Equal(90f, back.Angle);
		Assert.Same(data, back.Data);
	}

	[Fact]
	public void FileStoragePushesAndFetchesDocumentsAndAnswersTimeAndAccount()
	{
		string dir = Path.Combine(Application.persistentDataPath, "store");
		var store = new FileGameWorldStorage(dir, false);
		// saveData is itself an escaped JSON string, and the file is named from path with .txt
		// added; fetching a.json below still reads a.txt.
		store.PushDataList("[{\"path\":\"a\",\"saveData\":\"{\\\"x\\\":1}\"}]");
		Assert.Contains("\"x\"", File.ReadAllText(Path.Combine(dir, "a.txt")));
		string text = null, failed = null;
		// The asserts right after these calls rely on the promises settling before they return,
		// and on a missing path being rejected with FileNotFoundException.
		store.FetchDocumentAtPath("a.json").Then(t => text = t);
		store.FetchDocumentAtPath("missing").Then(t => failed = "resolved").Catch(e => failed = e.GetType().Name);
		Assert.Contains("\"x\"", text);
		Assert.Equal("FileNotFoundException", failed);
		double ms = 0;
		store.FetchServerUtcMilliseconds().Then(m => ms = m);
		// The server time, in milliseconds, must lie within a day of the local clock.
		Assert.InRange(ms / 1000.0, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 86400);
		AccountDetails account = null;
		store.FetchAccountDetails().Then(a => account = a);
		Assert.Equal(AccountDetails.FakeCharlottetown.userId, account.userId);
		// With true as the second argument, a push writes no file.
		new FileGameWorldStorage(Path.Combine(dir, "off"), true).PushDataToPath("b", "{}");
		Assert.False(File.Exists(Path.Combine(dir, "off", "b.txt")));
	}

	[Fact]
	public void PlayerAndUserRecordsHoldWhatTheyAreMadeOf()
	{
		Host.Wait(3f);
		string cheevos = new InternalCheevos().ToStorageString();
		Assert.Contains(Application.version, cheevos);
		Assert.Contains("\"playerLevel\"", cheevos);
		var user = new UserInfoStorageObject();
		user.FillData();
		Assert.Contains("\"musicVol\"", user.ToStorageString());
	}

	[Fact]
	public void CounterMeasuresPlacedObjectsAgainstTheKnowledgeTreeCaps()
	{
		Host.Wait(3f);
		var counter = CoreController.Instance().ObjectCounter;
		var type = ObjectCounter.ObjectType.House;
		int cap = counter.Capacity(type), had = counter.GetCount(type);
		Assert.Equal(cap - had, counter.RoomForType(type));
		// The loop adds cap + 1 times, so room stays at 0 rather than going negative. With cap 5
		// and had 1, the count reaches 7. One removal leaves 6, reported as "House: 6/5".
		for (int i = 0; i <= cap; i++) counter.AddType(type);
		Assert.Equal(0, counter.RoomForType(type));
		counter.RemoveType(type);
		Assert.Equal(had + cap, counter.GetCount(type));
		Assert.Contains("House: " + (had + cap) + "/" + cap, counter.GetReport());
	}

	[Fact]
	public void ShelterCountRequirementCountsTheSheltersInTheWorld()
	{
		Host.Wait(3f);
		var requirement = ScriptableObject.CreateInstance<ShelterCountRequirement>();
		// The required count is set to the shelters present, so it is met, and one more is not.
		requirement.count = PocoManager.Instance().GetPocoShrinesWithFunction<PocoShelterShrineFunction>().Count;
		Assert.True(requirement.count > 0);
		Assert.True(requirement.IsMet());
		requirement.count++;
		Assert.False(requirement.IsMet());
	}
}
