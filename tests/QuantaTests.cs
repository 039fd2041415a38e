/*
 * Exercises the quanta network with real totems. Each test places sun totems through the factory
 * with Totems, then moves them with scripted drags, raw finger input or simulated time. It then
 * checks the flow list, the packet and glow objects, the tethers and the nodes' state. The helpers
 * turn world points into ground-snapped screen positions for the host's scripts and find spawned
 * objects by their clone names. Totems must be the first call in every test, because its opening
 * script is what lets the player carry anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The quanta network in play. Totems are placed through the game's factory (the hub that sells
/// them opens only after the Quanta quest, which needs them), then carried by the player's drags.
/// </summary>
public class QuantaTests : GameTest
{
	// Near is in the tree's reach (30 m, beyond its own 20 m: level 1), Far only in Near's (level 2); Away and Aside are in
	// neither. The view is panned to them, clear of the screen's borders, where a carried object pushes the camera.
	static readonly Vector3 Near = new Vector3(7f, 0f, 27f), Far = new Vector3(9f, 0f, 44f);
	/// <summary>
	/// Away and Aside sit one metre apart, both on the side of the view opposite Near and Far.
	/// </summary>
	static readonly Vector3 Away = new Vector3(-9f, 0f, 44f), Aside = new Vector3(-10f, 0f, 45f);

	/// <summary>
	/// The ground height is taken first, so the finger lands on the terrain where a totem actually
	/// stands, not at the fixed y of 0.
	/// </summary>
	static Vector2 OnScreen(Vector3 world) { return Camera.main.WorldToScreenPoint(LandUtil.GetGroundPos(world)); }
	/// <summary>
	/// Snapped to the ground before formatting, so drag scripts start on the totem and drop it on
	/// the surface.
	/// </summary>
	static string Ground(Vector3 world) { return At(LandUtil.GetGroundPos(world)); }
	/// <summary>
	/// Matches the exact name, so spawned prefabs must be named with their "(Clone)" suffix. An
	/// empty array when nothing matches is what the Empty and Single asserts rely on.
	/// </summary>
	static GameObject[] Named(string name) { return Engine.SceneObjects().Where(g => g.name == name).ToArray(); }
	/// <summary>
	/// Read from the flow manager on each access, so an assert made after a drag sees the current
	/// list.
	/// </summary>
	static List<PocoDataPacketFlow> Flows { get { return PocoDataFlowManager.Instance().dataFlows; } }
	/// <summary>
	/// Reaches the totem's network function, which holds the packet state and the tree level.
	/// </summary>
	static PocoDataTransmitter Node(PocoShrine totem) { return totem.GetFunction<PocoDataTransmitter>(); }

	/// <summary>The first tap lifts the drag lock; then a sun totem stands at each point.</summary>
	PocoShrine[] Totems(params Vector3[] at)
	{
		// The script uses screen pixels. The waits give the game frames to react between the tap,
		// the drag and the totems made after it.
		Host.Run("wait 3\ntap 300 400\nwait 1\ndrag 540 1600 540 600 1\nwait 1\n");
		var data = Resources.Load<ShrineData>("Shrines/SunTotem");
		// Totems are made in the order of the points, so index 0 is the parent and index 1 its
		// child in the two-totem tests.
		var totems = at.Select(p => (PocoShrine)Poco.Factory.CreateFromData(data, LandUtil.GetGroundPos(p), 0f)).ToArray();
		// One second of game time lets the new totems join the network and open their flows before
		// the caller asserts.
		Host.Wait(1f);
		return totems;
	}

	[Fact]
	public void ATotemCarriedOutOfReachDropsItsFlowAndTheGrowingPacket()
	{
		var totem = Totems(Near)[0];
		// A single totem in the tree's reach gives exactly one flow and one packet growing at it.
		Assert.Single(Flows);
		Assert.Single(Named("PFB_Quanta(Clone)"));
		// Away is out of every reach, so the totem loses its parent when it is dropped there.
		Host.Run("drag " + Ground(Near) + " " + Ground(Away) + " 1 1\nwait 1\n");
		Assert.Empty(Flows);
		Assert.Empty(Named("PFB_Quanta(Clone)"));
		Assert.Empty(Named("PFB_QuantaGlow(Clone)"));
		// None means the node neither holds nor receives a packet any more.
		Assert.Equal(PocoDataNode.PacketState.None, Node(totem).packetState);
	}

	[Fact]
	public void ATotemCarriedWithinReachTakesItsGrowingPacketAlong()
	{
		var totem = Node(Totems(Near)[0]);
		// The drop point stays inside the tree's reach, so the flow survives the move.
		Host.Run("drag " + Ground(Near) + " " + Ground(new Vector3(-5f, 0f, 24f)) + " 1 1\nwait 1\n");
		Assert.Single(Flows);
		// Exact vector equality: the packet and its glow must both be snapped to the node's new
		// ideal position.
		Assert.Equal(totem.IdealPacketPosition(), Named("PFB_Quanta(Clone)").Single().transform.position);
		Assert.Equal(totem.IdealPacketPosition(), Named("PFB_QuantaGlow(Clone)").Single().transform.position);
	}

	[Fact]
	public void TethersJoinTotemsToTheirParentsAndStretchWhileOneIsCarried()
	{
		var totems = Totems(Near, Far);
		// Each placed totem carries its own tether child, which must have a line renderer.
		var tethers = totems.Select(t => t.GameObject.transform.Find("TotemPlacedVisual(Clone)").gameObject).ToArray();
		Assert.All(tethers, t => Assert.NotNull(t.GetComponent<LineRenderer>()));

		// Holding the finger still for a second turns the press into a pick-up before any
		// movement.
		Input.SetFinger(0, OnScreen(Far));
		Host.Wait(1f);
		for (int i = 1; i <= 10; i++)
		{
			// i / 10 runs from 0.1 to 1.0, so the tenth step reaches the point 2 m west and 1 m
			// north of Far.
			Input.SetFinger(0, Vector2.Lerp(OnScreen(Far), OnScreen(Far + new Vector3(-2f, 0f, 1f)), i / 10f));
			Host.Step();
		}
		var moving = totems[1].GameObject.transform.Find("TotemMovementVisual(Clone)");
		// The movement visual is scaled along x to the parent-to-child distance, compared to three
		// decimals. Meanwhile the carried totem's own tether is hidden.
		Assert.Equal(Vector3.Distance(totems[0].Position, totems[1].Position), moving.transform.localScale.x, 3);
		Assert.False(tethers[1].activeSelf);

		Input.ReleaseFinger(0);
		Host.Wait(1f);
		// On release the movement visual is destroyed and the placed tether is shown again.
		Assert.Empty(Named("TotemMovementVisual(Clone)"));
		Assert.True(tethers[1].activeSelf);
	}

	[Fact]
	public void PacketsOnTheMoveSoundAndCountForTheQuantaQuest()
	{
		var totems = Totems(Near, Far);
		// The bool must be set before the drag event, because the Check task waits for it.
		// Together they finish MeetTheQuarks and open the Quanta stage.
		QuestManager.Instance().AddBool("MENUOPEN:QUARK", true);
		QuestManager.Instance().SomethingHappened(BrasarixEvent.QuarkDrag, string.Empty, string.Empty, 1);
		Assert.Equal("quanta_bloom", PocoManager.Instance().GetEntanglementShrine().GameObject.GetComponent<AudioSource>().clip.name);
		// After 34 s a packet is moving along Near's flow and its clip is playing.
		Host.Wait(34f);
		var passing = totems[0].GameObject.GetComponent<AudioSource>();
		Assert.Equal("quanta_move", passing.clip.name);
		Assert.True(passing.isPlaying);
		// 52 s more (86 s in all) yields three quanta, which completes PRODUCEQUANTA and leaves
		// Collect as the hinted task.
		Host.Wait(52f);
		Assert.Equal(3, EventDatabase.Instance.Count("PRODUCEQUANTA"));
		Assert.Equal("Collect", QuestManager.Instance().GetTaskForHint().goalEvent);
	}

	[Fact]
	public void ATotemCarriedAwayMidTransferLeavesThePacketWithTheSender()
	{
		var totems = Totems(Near, Far);
		// By 40 s the packet is on its way from Near to Far.
		Host.Wait(40f);
		Assert.True(Node(totems[1]).IsGainingDataPacket);
		// Aside is out of both reaches, so Far loses its parent while it is receiving.
		Host.Run("drag " + Ground(Far) + " " + Ground(Aside) + " 1 1\nwait 1\n");
		Assert.Empty(Flows);
		Assert.True(Node(totems[0]).HasDataPacket);
		Assert.Equal(Node(totems[0]).IdealPacketPosition(), Named("PFB_Quanta(Clone)").Single().transform.position);
	}

	[Fact]
	public void ARemovedTotemTakesItsTethersAndThePacketItWasPassingOn()
	{
		var totems = Totems(Near, Far);
		Host.Wait(40f);
		Assert.True(Node(totems[1]).IsGainingDataPacket);
		// The parent is destroyed while it is sending. Far is left with no route to the tree.
		Poco.Factory.DestroyPoco(totems[0]);
		Host.Wait(1f);
		Assert.Empty(Flows);
		Assert.Empty(Named("PFB_Quanta(Clone)"));
		Assert.Empty(Named("TotemPlacedVisual(Clone)"));
		// Far remains in the world, but without a valid level.
		Assert.Equal(PocoDataNode.INVALID_TREE_LEVEL, Node(totems[1]).treeLevel);
	}

	[Fact]
	public void TotemsTakeTheirHopsFromTheTreeAndQuantaFlowToThem()
	{
		var totems = Totems(Near, Far);
		// The levels of the tree, Near and Far. Sorting makes the check independent of registry
		// order.
		var levels = LocationObjectRegistry.Instance().GetAll<PocoDataNode>().Select(n => n.treeLevel).OrderBy(l => l);
		Assert.Equal(new[] { 0, 1, 2 }, levels);
		Host.Wait(40f);
		Assert.True(Node(totems[1]).IsGainingDataPacket);
	}
}
