/*
 * Play-mode tests drive the running game through Host (waits, single frames, restarts) and check
 * the voxel terrain and the entanglement field together. The terrain tests cover the chunk meshes
 * and colliders, seeded noise, chunk lookup and camera-driven enabling, scatter that obeys sludge,
 * and averaged seam normals. The field tests cover circles being added, moved, grown and shrunk,
 * listeners, geometric queries, and saving and restoring across restarts, including time spent
 * away. Most tests wait a few seconds first so the world has loaded before anything is asserted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The voxel terrain, its chunks, scatter and sludge, and the entanglement field.</summary>
public class TerrainTests : GameTest
{
	static TerrainManager Terrain => TerrainManager.Instance();
	static EntanglementField Field => EntanglementField.Instance();
	/// <summary>
	/// The rectangle runs from -1000 to 1000 on both x and z, so it is wide enough to return every
	/// chunk of the world.
	/// </summary>
	static List<GameObject> AllChunks() => Terrain.GetTerrainChunks(new Rect(-1000f, -1000f, 2000f, 2000f));

	[Fact]
	public void WorldIsBuiltFromItsSeedWithGroundATapHits()
	{
		Host.Wait(3f);
		Assert.Contains("#core#world loaded", Log.ToString());
		// The loaded world is expected to hold exactly nine chunks, each with a non-empty mesh
		// that the MeshCollider shares and with no Unity TerrainCollider.
		Assert.Equal(9, AllChunks().Count);
		Assert.All(AllChunks(), chunk =>
		{
			Mesh mesh = chunk.GetComponent<MeshFilter>().sharedMesh;
			Assert.NotEmpty(mesh.triangles);
			Assert.Same(mesh, chunk.GetComponent<MeshCollider>().sharedMesh);
			Assert.Null(chunk.GetComponent<TerrainCollider>());
		});
		Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector2(540f, 960f)), out RaycastHit hit, Mathf.Infinity, Constants.LAYERMASK_TERRAIN));
		Assert.NotNull(hit.collider.GetComponent<TerrainChunk>());
		// The ground is met on the voxels' faces: the Knowledge Tree stands on its tile.
		Vector3 tree = PocoManager.Instance().GetEntanglementShrine().Position;
		Assert.Equal(tree, LandUtil.GetGroundPos(tree + Vector3.up * 30f));

		// The new world's random seed keeps the ground's ups and downs (a big one would flatten it).
		var noise = new int[24, 16, 24];
		Terrain.PreFillData(ref noise, Terrain.NoiseList);
		// Each index i stands for one column, with x = i % 24 and z = i / 24 (i = 25 gives column
		// (1, 1)), and the count is its filled voxels over 16 heights; more than two distinct
		// counts means the columns have at least three different heights.
		Assert.True(Enumerable.Range(0, 24 * 24).Select(i => Enumerable.Range(0, 16).Count(y => noise[i % 24, y, i / 24] > 0)).Distinct().Count() > 2);
		// The array is copied before Restart so the comparison after reload is against a snapshot
		// and not against a live array the reload could overwrite.
		int[,,] heights = (int[,,])Terrain.worldData.Clone();
		Restart();
		Host.Wait(1f);
		Assert.Equal(heights.Cast<int>(), Terrain.worldData.Cast<int>());
	}

	[Fact]
	public void TerrainNoiseGivesEachSeedItsOwnGround()
	{
		Host.Wait(1f);
		var ground = new int[24, 16, 24];
		var other = new int[24, 16, 24];
		Terrain.PreFillData(ref ground, Terrain.NoiseList);
		// Shifting the seed must change the noise; with GroundNoise turned off, every voxel comes
		// out empty.
		Terrain.Seed += 1000;
		Terrain.PreFillData(ref other, Terrain.NoiseList);
		Assert.NotEqual(ground.Cast<int>(), other.Cast<int>());
		Terrain.GroundNoise.enabled = false;
		Terrain.PreFillData(ref other, Terrain.NoiseList);
		Assert.All(other.Cast<int>(), voxel => Assert.Equal(0, voxel));
	}

	[Fact]
	public void HeroObjectsLiveInTheirChunksWhichFollowTheCamera()
	{
		Host.Wait(3f);
		PocoShrine tree = PocoManager.Instance().GetEntanglementShrine();
		PocoShrine crater = PocoManager.Instance().GetPocoOfType<PocoShrine>().Single(s => s.Data.name == "MeteorCrater");
		TerrainChunk treeChunk = Terrain.GetChunkAtPosition(tree.Position);
		Assert.True(treeChunk.ContainsPoco(tree));
		Assert.Same(treeChunk, Terrain.GetChunkWithID(treeChunk.id));
		// A 2×2 rectangle around the tree lies inside a single chunk, so the query returns that
		// chunk and nothing else.
		Assert.Equal(new[] { treeChunk.gameObject }, Terrain.GetTerrainChunks(new Rect(tree.Position.x - 1f, tree.Position.z - 1f, 2f, 2f)));
		Terrain.RemovePoco(tree);
		Assert.False(treeChunk.ContainsPoco(tree));
		Terrain.AddPoco(tree);
		Assert.True(treeChunk.ContainsPoco(tree));

		// The crater's boulders are merged into one mesh of their material.
		TerrainChunk craterChunk = Terrain.GetChunkAtPosition(crater.Position);
		Assert.True(craterChunk.ContainsPoco(crater));
		Assert.Single(craterChunk.transform.Cast<Transform>(), t => t.name == "GenGO_BoulderMaterial");

		// At first the chunk at z = -80 is off; a camera pulled back to z = -100 and tilted 45°
		// turns it on and turns the crater's chunk off, which destroys the crater's GameObject.
		Vector3 behind = new Vector3(0f, 0f, -80f);
		Assert.False(Terrain.ChunkEnabled(behind));
		FlatLandCam.Instance.enabled = false;
		Camera.main.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		Camera.main.transform.position = new Vector3(0f, 20f, -100f);
		Host.Step();
		Assert.True(Terrain.ChunkEnabled(behind));
		Assert.False(Terrain.ChunkEnabled(crater.Position));
		Assert.Null(crater.GameObject);
		Camera.main.transform.position = new Vector3(0f, 20f, -20f);
		Host.Step();
		// Unity's bool conversion is true only when the object exists and has not been destroyed,
		// so this checks that the crater was rebuilt once its chunk came back into view.
		Assert.True(crater.GameObject);
	}

	[Fact]
	public void ChunksAreMadeAtTheirGridPlaceAndNoneIsFoundOutsideTheWorld()
	{
		Host.Wait(1f);
		TerrainChunk made = Terrain.InitChunk(2, 1).GetComponent<TerrainChunk>();
		Assert.Equal((2, 1), (made.xGridPos, made.zGridPos));
		// None of these six points, on either side of the world and along both axes, falls in a
		// chunk.
		Assert.All(new[] { new Vector3(500f, 0f, 0f), new Vector3(-500f, 0f, 0f), new Vector3(0f, 0f, 500f), new Vector3(0f, 0f, -500f), new Vector3(-130f, 0f, 0f), new Vector3(0f, 0f, 130f) }, p => Assert.Null(Terrain.GetChunkAtPosition(p)));
	}

	[Fact]
	public void EntanglementChangePaintsTheSludgeAwayAndBurnsTheSludgeWeeds()
	{
		Host.Wait(7f);
		TerrainChunk chunk = Terrain.GetChunkAtPosition(new Vector3(0f, 0f, 80f));
		ScatterObjectData weeds = chunk.scatterObjectList.First(s => s.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge);
		Assert.True(weeds.scatterMeshObj.activeSelf);
		Vector3 spot = weeds.objectPositions[0];
		Mesh mesh = chunk.GetComponent<MeshFilter>().sharedMesh;
		// Alpha 255 in the vertex colour marks sludge; only vertices within 19 of the weed spot
		// are taken, so all of them lie inside the radius-20 circle added next.
		var near = Enumerable.Range(0, mesh.vertices.Length).Where(i => Vector3.Distance(mesh.vertices[i], spot) < 19f && mesh.colors32[i].a == 255).ToList();
		Assert.NotEmpty(near);

		Field.AddEntanglementGenerator(new SimpleGenerator(spot, 20f));
		// Adding the generator repaints the mesh at once, clearing the sludge alpha to 0 before
		// any frame runs.
		Assert.All(near, i => Assert.Equal(0, mesh.colors32[i].a));
		Host.Wait(5f);
		Assert.False(weeds.scatterMeshObj.activeSelf);
		// The burnt weeds are hidden, and a playing purple smoke effect stands at the exact
		// position of one of them.
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "PurpleSmoke(Clone)" && p.isPlaying && weeds.objectPositions.Contains(p.transform.position));

		// Seen again, the burnt chunk scatters anew, its weeds only on what sludge is left.
		FlatLandCam.Instance.enabled = false;
		Camera.main.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		Camera.main.transform.position = new Vector3(0f, 20f, -100f);
		Host.Step();
		Camera.main.transform.position = new Vector3(0f, 20f, -20f);
		Host.Wait(3f);
		Assert.DoesNotContain(weeds, chunk.scatterObjectList);
		Assert.All(chunk.scatterObjectList.Where(s => s.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge).SelectMany(s => s.objectPositions), p => Assert.False(Field.IsEntangled(p)));
	}

	[Fact]
	public void ScatterKeepsSludgeWeedsInTheSludgeAndGrassOutOfIt()
	{
		Host.Wait(3f);
		var scatter = AllChunks().SelectMany(c => c.GetComponent<TerrainChunk>().scatterObjectList).ToList();
		var weeds = scatter.Where(s => s.tolerance == MegaScatterLayer.sludgeTolerance.OnlyAllowedInSludge).ToList();
		var grass = scatter.Where(s => s.tolerance == MegaScatterLayer.sludgeTolerance.NotAllowedInSludge).ToList();
		Assert.NotEmpty(weeds);
		Assert.NotEmpty(grass);
		// A sludge weed never stands on an entangled point and grass always does, so entangled
		// ground is ground cleared of sludge.
		Assert.All(weeds.SelectMany(s => s.objectPositions), p => Assert.False(Field.IsEntangled(p)));
		Assert.All(grass.SelectMany(s => s.objectPositions), p => Assert.True(Field.IsEntangled(p)));
		Assert.All(weeds, s => Assert.Equal("SludgeMesh", s.scatterMeshObj.tag));
		Assert.All(scatter, s => Assert.NotNull(s.scatterMeshObj.GetComponent<LODGroup>()));
		Assert.All(scatter, s => Assert.NotNull(s.scatterMeshObj.transform.parent.GetComponent<TerrainChunk>()));
	}

	[Fact]
	public void SeamNormalsAreAveragedWithTheNeighbour()
	{
		Host.Wait(1f);
		GameObject centre = Terrain.GetChunkAtPosition(Vector3.zero).gameObject;
		GameObject east = Terrain.GetChunkAtPosition(new Vector3(80f, 0f, 0f)).gameObject;
		Mesh mesh = centre.GetComponent<MeshFilter>().sharedMesh;
		Vector3[] normals = mesh.normals;
		// The right-edge normals are forced to point along +x in both the edge data and the mesh,
		// so any change after averaging can only come from the neighbour.
		foreach (TerrainEdgeVerts.VertData v in centre.GetComponent<TerrainEdgeVerts>().Right)
		{
			v.normal = normals[v.index] = Vector3.right;
		}
		mesh.normals = normals;
		Terrain.AverageOutChunkEdgeNormals(centre);

		// Where the seam's places (short of its ends, which touch other chunks too) hold one vertex
		// a side, the two share the averaged normal.
		Vector3[] centreAt = centre.GetComponent<MeshFilter>().sharedMesh.vertices;
		Vector3[] eastAt = east.GetComponent<MeshFilter>().sharedMesh.vertices;
		// The squared distance below 1e-4 means two vertices closer than 0.01 are counted as
		// sitting at the same place.
		int[] At(Vector3[] vertices, Vector3 place) => Enumerable.Range(0, vertices.Length).Where(i => (vertices[i] - place).sqrMagnitude < 1e-4f).ToArray();
		// Keeping |z| under 39 and exactly one vertex on each side leaves out the seam's ends and
		// any place with duplicated vertices.
		var seam = centre.GetComponent<TerrainEdgeVerts>().Right
			.Where(v => Mathf.Abs(v.vert.z) < 39f && At(centreAt, v.vert).Length == 1 && At(eastAt, v.vert).Length == 1).ToList();
		Assert.NotEmpty(seam);
		Assert.All(seam, v =>
		{
			Vector3 eastNormal = east.GetComponent<MeshFilter>().sharedMesh.normals[At(eastAt, v.vert)[0]];
			Assert.Equal(eastNormal, centre.GetComponent<MeshFilter>().sharedMesh.normals[v.index]);
			Assert.True(eastNormal.x > 0f);
		});
	}

	/// <summary>
	/// Records every generator the field reports a change for, in the order it arrives.
	/// </summary>
	class Listener : IEntanglementChangeListener
	{
		public readonly List<IEntanglementGenerator> heard = new List<IEntanglementGenerator>();
		public void OnChange(IEntanglementGenerator generator) { heard.Add(generator); }
	}

	[Fact]
	public void CirclesAreAddedMovedGrownAndShrunkAwayAndListenersHearEachChange()
	{
		Host.Wait(1f);
		var listener = new Listener();
		Field.AddListener(listener);
		var bomb = new BombGenerator(new Vector3(200f, 0f, 200f), 10f);
		Field.AddEntanglementGenerator(bomb);
		// A point 5 from the centre of the radius-10 bomb is inside the circle; once the bomb
		// moves, the field follows it only after MoveEntanglementGenerator is called.
		Assert.True(Field.IsEntangled(new Vector3(205f, 0f, 200f)));
		bomb.Position = new Vector3(300f, 0f, 300f);
		Field.MoveEntanglementGenerator(bomb);
		Assert.False(Field.IsEntangled(new Vector3(205f, 0f, 200f)));
		Assert.True(Field.IsEntangled(new Vector3(305f, 0f, 300f)));

		// Straight after the grow call, a point 8 from the centre is outside, so the radius at
		// that moment is below 8; after 2.5 s the radius has reached at least 8.
		Field.GrowEntanglementGenerator(bomb, 2f, 5f);
		Assert.False(Field.IsEntangled(new Vector3(308f, 0f, 300f)));
		Host.Wait(2.5f);
		Assert.True(Field.IsEntangled(new Vector3(308f, 0f, 300f)));

		// A removal with a duration shrinks the circle over time: the point is still inside at
		// once, and 11 s later even a point 2 from the centre is outside.
		Field.RemoveEntanglementGenerator(bomb, 10f);
		Assert.True(Field.IsEntangled(new Vector3(308f, 0f, 300f)));
		Host.Wait(11f);
		Assert.False(Field.IsEntangled(new Vector3(302f, 0f, 300f)));
		Assert.Contains(listener.heard, g => g.Position == new Vector3(200f, 0f, 200f));
		// Each step of growing and shrinking is heard, so the moved bomb is reported far more than
		// 20 times.
		Assert.True(listener.heard.Count(g => g.Position == new Vector3(300f, 0f, 300f)) > 20);

		int heard = listener.heard.Count;
		Field.RemoveListener(listener);
		Field.AddEntanglementGenerator(bomb);
		// A listener that has been removed hears nothing of later changes.
		Assert.Equal(heard, listener.heard.Count);
		// The circle that shrank away is gone; only the one added again is there.
		Assert.Single(Field.ToStorageObject().entanglement, c => c.pos.x == 300f);
	}

	[Fact]
	public void FieldAnswersWhereAPointStands()
	{
		Host.Wait(0.5f);
		var field = new EntanglementField();
		Vector3 v = Vector3.one;
		// An empty field has no distance and no closest point, and it reports float.MaxValue as
		// the distance to its edge.
		Assert.False(field.DistanceTo(Vector3.zero, out float none));
		Assert.False(field.GetClosestEntangledPoint(Vector3.zero, ref v));
		Assert.Equal(float.MaxValue, field.DistanceToEdge(Vector3.zero));

		field.AddEntanglementGenerator(new SimpleGenerator(Vector3.zero, 5f));
		field.AddEntanglementGenerator(new SimpleGenerator(new Vector3(20f, 0f, 0f), 2f));
		Assert.True(field.IsEntangled(new Vector3(3f, 0f, 0f)));
		Assert.False(field.IsEntangled(new Vector3(10f, 0f, 0f)));
		// The point (3,0,0) lies inside the radius-5 circle at the origin, so its distance to the
		// edge is 5 - 3 = 2.
		Assert.Equal(2f, field.DistanceToEdge(new Vector3(3f, 0f, 0f)));
		// The point (10,0,0) is 10 - 5 = 5 from the nearer edge, so it is within 5 but not within
		// 4.9.
		Assert.True(field.DistanceTo(new Vector3(10f, 0f, 0f), out float d));
		Assert.Equal(5f, d);
		Assert.True(field.WithinDistance(new Vector3(10f, 0f, 0f), 5f));
		Assert.False(field.WithinDistance(new Vector3(10f, 0f, 0f), 4.9f));
		// The point at x = 23 lies 1 beyond the radius-2 circle's edge at x = 22, which is not
		// "well outside"; x = 30 lies 8 beyond it, which is.
		Assert.False(field.WellOutsideEntanglement(new Vector3(23f, 0f, 0f)));
		Assert.True(field.WellOutsideEntanglement(new Vector3(30f, 0f, 0f)));
		// A radius-3 circle at x = 1 reaches x = 4, inside the radius-5 circle; a radius-4 circle
		// reaches exactly x = 5, and that does not count as contained.
		Assert.True(field.IsContained(new SimpleGenerator(new Vector3(1f, 0f, 0f), 3f)));
		Assert.False(field.IsContained(new SimpleGenerator(new Vector3(1f, 0f, 0f), 4f)));
		// From (0,0,12) the nearest entangled point is (0,0,5), straight in on the edge of the
		// origin circle.
		Assert.True(field.GetClosestEntangledPoint(new Vector3(0f, 0f, 12f), ref v));
		Assert.Equal(new Vector3(0f, 0f, 5f), v);
	}

	[Fact]
	public void FieldIsSavedWithTheWorldAndComesBackWhole()
	{
		Host.Wait(3f);
		// Across the restart the field keeps two circles, the added one and one other, and the
		// tree's position stays entangled.
		Field.AddEntanglementGenerator(new SimpleGenerator(new Vector3(80f, 0f, 80f), 20f), 5f);
		Host.Wait(1f);
		Restart();
		Host.Wait(1f);
		var circles = Field.ToStorageObject().entanglement;
		Assert.Equal(2, circles.Count);
		Assert.Contains(circles, c => c.pos.x == 80f && c.radius == 20f);
		Assert.True(Field.IsEntangled(new Vector3(80f, 0f, 95f)));
		Assert.True(Field.IsEntangled(PocoManager.Instance().GetEntanglementShrine().Position));
	}

	[Fact]
	public void CirclesGrowThroughTheTimeTheGameWasAway()
	{
		Host.Wait(3f);
		// The game is quit first so the save file can be edited while nothing writes to it.
		Host.Quit();
		string progress = Path.Combine(Application.persistentDataPath, "world", "progress.txt");
		var saved = JsonMapper.ToObject<BrasarixWorldPersistence.ProgressStorageObject>(File.ReadAllText(progress));
		// Moving saveSeconds 600 s earlier makes the reloaded game act as if it had been away for
		// ten minutes.
		saved.saveSeconds -= 600;
		File.WriteAllText(progress, JsonMapper.ToJson(saved));
		Restart();
		Field.AddEntanglementGenerator(new SimpleGenerator(new Vector3(200f, 0f, 200f), 10f), 300f);
		Host.Wait(4f);
		// Four seconds after it is added, a point 9 from the centre is already inside the
		// radius-10 circle, even though the circle was given 300 s to grow.
		Assert.True(Field.IsEntangled(new Vector3(209f, 0f, 200f)));
	}

	[Fact]
	public void LightStaysOnTheKnowledgeTree()
	{
		Host.Wait(3f);
		var light = Object.FindObjectOfType<UnentanglementLight>();
		Transform marker = PocoManager.Instance().GetEntanglementShrine().GameObject.transform.Find("LIGHT");
		Assert.Equal(marker.position, light.transform.position);
	}

	[Fact]
	public void KnowledgeTreeCapsFollowItsLevel()
	{
		Host.Wait(3f);
		PocoShrine tree = PocoManager.Instance().GetEntanglementShrine();
		ObjectCounter counter = CoreController.Instance().ObjectCounter;
		// Capacities per type are Tree 3, House 2, Plaza 1 and ShrinePad 1 at the start, and they
		// rise to 5, 3, 2 and 2 after one level-up has been simulated to completion.
		Assert.Equal(new[] { 3, 2, 1, 1 }, new[] { ObjectCounter.ObjectType.Tree, ObjectCounter.ObjectType.House, ObjectCounter.ObjectType.Plaza, ObjectCounter.ObjectType.ShrinePad }.Select(counter.Capacity));
		Assert.True(tree.LevelUpProperty.StartLevelUp());
		tree.LevelUpProperty.SimTime(60f);
		Assert.Equal(new[] { 5, 3, 2, 2 }, new[] { ObjectCounter.ObjectType.Tree, ObjectCounter.ObjectType.House, ObjectCounter.ObjectType.Plaza, ObjectCounter.ObjectType.ShrinePad }.Select(counter.Capacity));

		ExtraLevelUpData extra = tree.LevelUpProperty.data.GetExtraData();
		// Index -1 gives the same entry as index 0, and index 4 gives null.
		Assert.Same(extra.GetExtraLevelDataByIdx(0), extra.GetExtraLevelDataByIdx(-1));
		Assert.Null(extra.GetExtraLevelDataByIdx(4));
	}
}
