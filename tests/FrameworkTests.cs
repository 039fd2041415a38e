/*
 * Covers the shared runtime scaffolding. Scoped singletons are discarded together on teardown, and
 * scene singletons insist on being the only one of their type. The flat and push-down state
 * machines are checked through the exact order of their callbacks. Self-timed effect components,
 * procedural meshes and the graph logger are advanced with the host's frame stepping and waiting,
 * and their results are read back after each step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Singletons and their teardown, the state machines, and the components that act each frame.</summary>
public class FrameworkTests : GameTest
{
	[Fact]
	public void ScopedSingletonsAreTornDownTogether()
	{
		Assert.Same(Singleton<GraphicRaycasterManager>.Instance, Singleton<GraphicRaycasterManager>.Instance);
		var table = VarTable.Instance;
		table.SetInt("Hp", "Max", 7);
		// Written as two parts, the key reads back through one lower-case dotted key: "Hp", "Max"
		// becomes "hp.max".
		Assert.Equal(7, VarTable.Instance.GetInt("hp.max"));
		// Teardown replaces the table with a fresh instance, so both the old reference and its
		// stored 7 are gone.
		Singleton<ScopedSingletonManager>.Instance.DestroyScopedSingletons();
		Assert.NotSame(table, VarTable.Instance);
		Assert.Equal(0, VarTable.Instance.GetInt("hp.max"));
	}

	public class SceneSingleton : ScopedSingletonBehaviour<SceneSingleton> { }

	[Fact]
	public void ScopedSingletonBehaviourFindsTheOneInTheScene()
	{
		Assert.Null(SceneSingleton.Instance);
		var one = new GameObject("x").AddComponent<SceneSingleton>();
		Assert.Same(one, SceneSingleton.Instance);
		// Once found, the component's object is renamed to the type name.
		Assert.Equal("SceneSingleton", one.gameObject.name);
		Object.Destroy(one.gameObject);
		Host.Step();
		new GameObject("a").AddComponent<SceneSingleton>();
		new GameObject("b").AddComponent<SceneSingleton>();
		// The test compares with Unity's overloaded ==, so a destroyed component also counts as
		// none. With two candidates present, Instance gives none, and after the next frame neither
		// object survives.
		Assert.True(SceneSingleton.Instance == null);
		Host.Step();
		Assert.Empty(Object.FindObjectsOfType<SceneSingleton>());
	}

	/// <summary>
	/// Records each callback as "name.event" in a shared list, so a test can assert the exact order
	/// in which a machine calls its states.
	/// </summary>
	class State : StateMachine.IState, PdaStateMachine.IPdaState
	{
		readonly string name; readonly List<string> log;
		public State(string name, List<string> log) { this.name = name; this.log = log; }
		public void OnEnter() { log.Add(name + ".enter"); }
		public void OnUpdate() { log.Add(name + ".update"); }
		public void OnExit() { log.Add(name + ".exit"); }
		public void OnReEnter() { log.Add(name + ".reenter"); }
		public void OnPassiveUpdate() { log.Add(name + ".passive"); }
		public void OnSwitch() { log.Add(name + ".switch"); }
		public void OnShow() { }
		public void OnHide() { }
	}

	[Fact]
	public void StateMachinesSwitchPushAndPop()
	{
		var log = new List<string>();
		var fsm = new StateMachine(new State("a", log));
		fsm.SwitchToState(new State("b", log));
		fsm.Update();
		// Switching exits a before entering b, and only the current state receives the update.
		Assert.Equal(new[] { "a.enter", "a.exit", "b.enter", "b.update" }, log);

		log.Clear();
		var pda = new PdaStateMachine(new State("base", log));
		pda.PushState(new State("top", log));
		pda.Update();
		pda.SwitchToState(new State("next", log));
		pda.PopState();
		pda.PopState();
		// While top is pushed, the update also gives base a passive tick. Switching the top calls
		// OnSwitch on it rather than OnExit. The first pop exits next and re-enters base, and the
		// second pop, with only the base left, adds nothing.
		Assert.Equal(new[] { "top.enter", "top.update", "base.passive", "top.switch", "next.enter", "next.exit", "base.reenter" }, log);
	}

	[Fact]
	public void FxComponentsRunEachFrame()
	{
		var timed = new GameObject("timed").AddComponent<DeleteMe>();
		timed.Init(0.5f);
		var spin = new GameObject("spin").AddComponent<SimpleYSpin>();
		var anim = new GameObject("anim");
		anim.AddComponent<Animation>();
		anim.AddComponent<KillOnAnimEnd>().Animation = anim.GetComponent<Animation>();
		var particles = new GameObject("particles");
		var system = particles.AddComponent<ParticleSystem>();
		system.loop = false;
		system.Play();
		particles.AddComponent<OneShotParticleSystem>();

		// After 0.3 s the 0.5 s timer has not yet fired, and the animation object, which has no
		// clip playing, has already removed itself.
		Host.Wait(0.3f);
		Assert.True(timed);
		Assert.False(anim);
		Assert.True(particles);
		Host.Wait(1f);
		Assert.False(timed);
		// By about 1.3 s the spinner has turned between 110 and 130 degrees about Y.
		Assert.InRange(spin.transform.eulerAngles.y, 110f, 130f);
		// The non-looping particle system's object lasts past 8.3 s and is gone by 11.3 s.
		Host.Wait(7f);
		Assert.True(particles);
		Host.Wait(3f);
		Assert.False(particles);
	}

	[Fact]
	public void ProceduralTilesAndTrunksAreBuiltOnceAndKeepTheirShape()
	{
		var hex = new GameObject("hex").AddComponent<HexTile>();
		var hexes = new GameObject("hexes").AddComponent<HexTiles>();
		var tree = new GameObject("tree").AddComponent<Trees>();
		Host.Step();
		Mesh hexMesh = hex.GetComponent<MeshFilter>().sharedMesh, hexesMesh = hexes.GetComponent<MeshFilter>().sharedMesh, trunk = tree.GetComponent<MeshFilter>().sharedMesh;
		// More frames run so that a rebuild would show up as a second filter or renderer, or as a
		// different shared mesh.
		Host.Wait(0.1f);
		Assert.All(new Component[] { hex, hexes, tree }, c => Assert.Single(c.GetComponents<MeshFilter>()));
		Assert.All(new Component[] { hex, hexes, tree }, c => Assert.Single(c.GetComponents<MeshRenderer>()));
		Assert.Same(hexMesh, hex.GetComponent<MeshFilter>().sharedMesh);
		Assert.Same(hexesMesh, hexes.GetComponent<MeshFilter>().sharedMesh);
		// The trunk mesh captured after the first frame no longer exists once the wait is over.
		Assert.False(trunk);

		// Each of the three rings of a trunk 3.5 high spans its own third of the height.
		Mesh mesh = Trees.Trunk(2f, 3.5f, 8, 3, 6f);
		for (int i = 0; i < mesh.triangles.Length; i += 3)
		{
			var ys = mesh.triangles.Skip(i).Take(3).Select(v => mesh.vertices[v].y).ToArray();
			Assert.InRange(ys.Max() - ys.Min(), 0f, 3.5f / 3f + 0.01f);
		}
		// The topmost vertex reaches the full height 3.5, to three decimal places.
		Assert.Equal(3.5f, mesh.vertices.Max(v => v.y), 3);
	}

	[Fact]
	public void AVectorIsGraphedOneComponentAGraph()
	{
		Graphs.GraphGroup group = Graphs.Log("wind", new Vector3(1f, 2f, 3f));
		Graphs.Log("wind", new Vector3(4f, 5f, 6f));
		// A Vector3 is split into three graphs with ".x", ".y" and ".z" suffixes. Each graph is
		// reachable both from the global registry and from the returned group, and each keeps its
		// samples in order.
		Assert.Equal(new[] { 1f, 4f }, Graphs.GetGraphs()["wind.x"].Data.Select(d => d.value));
		Assert.Equal(new[] { 3f, 6f }, group.graphs["wind.z"].Data.Select(d => d.value));
		// MinY tracks the smallest sample, so the y graph fed 2 and then 5 reports 2.
		Assert.Equal(2f, group.graphs["wind.y"].MinY);
	}
}
