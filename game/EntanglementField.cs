/*
 * Maintains a single shared set of circles, called generators, whose union is the entangled area,
 * and answers queries about containment, distance and closest point against it. Adding wraps each
 * generator in an ImmobileGenerator and, when it grows, in a GrowingGenerator. Animated generators
 * are also kept in updatingGenerators, and shrinking ones in shrinkingGenerators; Update, driven
 * by SimTime, steps these and prunes them once they are done. Every change goes through OnChange,
 * which rebuilds both bounding boxes and the index-aligned position and radius caches, marks edges
 * dirty and notifies listeners. Cached queries therefore reflect the field as of the last
 * OnChange.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.Linq;

/// <summary>
/// Receives the generator passed to OnChange. While a circle grows or shrinks, this is a
/// SimpleGenerator at the larger of the old and new radius.
/// </summary>
public interface IEntanglementChangeListener {
	void OnChange(IEntanglementGenerator generator);
}

public class EntanglementField : ITimeSimable
{
	/// <summary>
	/// Created lazily by Instance(). The constructor is public, so other instances can still be
	/// made directly.
	/// </summary>
	static EntanglementField mInstance;
	public EntanglementData EntanglementData;
	/// <summary>
	/// Update sets this false on the first Update after any OnChange, and true on every Update with
	/// no change since the previous one.
	/// </summary>
	public bool noUpdatesinProgress = false;

    /// <summary>
    /// 
    /// Storage
    /// 
    /// </summary>
    public class StorageObject
    {
        /// <summary>
        /// Holds the x, y and z of a Vector3 as public float fields for StorageObject, and converts
        /// back with ToVector3.
        /// </summary>
        public class Vector3Fix
        {
            public float x;
            public float y;
            public float z;

            public Vector3Fix() { }
            public Vector3Fix(Vector3 v)
            {
                x = v.x;
                y = v.y;
                z = v.z;
            }
            public Vector3 ToVector3()
            {
                return new Vector3(x, y, z);
            }
        }

        public class Circle
        {
            public Vector3Fix pos;
            public float radius;
        }
        /// <summary>
        /// Holds one circle per generator, in the same order as generators.
        /// </summary>
        public List<Circle> entanglement;
    }

    /// <summary>
    /// Holds the outermost wrappers actually added. After each OnChange, index i matches
    /// positionCache[i] and radiusCache[i].
    /// </summary>
    readonly List<IEntanglementGenerator> generators = new List<IEntanglementGenerator>();
	readonly List<IEntanglementChangeListener> listeners = new List<IEntanglementChangeListener>();
	/// <summary>
	/// Holds the generators stepped by Update. Each is removed from this list once its IsDone
	/// returns true.
	/// </summary>
	readonly List<IUpdatableEntanglementGenerator> updatingGenerators = new List<IUpdatableEntanglementGenerator>();
	/// <summary>
	/// Holds the circles on their way out. RemoveEntanglementGenerator returns early for any
	/// generator whose base matches one of these.
	/// </summary>
	readonly List<IShrinkingGenerator> shrinkingGenerators = new List<IShrinkingGenerator>();
	private Vector3[] positionCache;
	private float[] radiusCache;

	bool edgesDirty = false;

	/// <summary>
	/// boundingBox covers every circle. outerboundingBox is that box enlarged by the brush width on
	/// every side.
	/// </summary>
	Bounds boundingBox, outerboundingBox;

	public EntanglementField()
	{
		if (EntanglementData == null)
		{
			EntanglementData = ScriptableObject.CreateInstance<EntanglementData>();
		}
	}

	public static EntanglementField Instance()
	{
		return mInstance ?? (mInstance = new EntanglementField());
	}

    #region storage

    /// <summary>
    /// Adds to the existing generators rather than replacing them. Each circle arrives at full
    /// radius because no grow time is passed, and each add runs OnChange and plays the sound.
    /// </summary>
    public void InitFromStorageObject(EntanglementField.StorageObject storageObject)
    {
        foreach (var circle in storageObject.entanglement)
        {
            AddEntanglementGenerator(new SimpleGenerator(circle.pos.ToVector3(), circle.radius));
        }
    }

    public EntanglementField.StorageObject ToStorageObject()
    {
        StorageObject storageObject = new StorageObject();
        storageObject.entanglement = new List<StorageObject.Circle>();

        foreach (var generator in generators)
        {
            float radius = generator.Radius;

            // A generator that is still growing is saved at its final radius. Restoring gives the
            // full-size circle with no growth, because InitFromStorageObject passes no grow time.
            var growingGenerator = generator as GrowingGenerator;
            if(growingGenerator != null)
            {
                radius = growingGenerator.FinalRadius;
            }

            storageObject.entanglement.Add(new StorageObject.Circle() { pos = new StorageObject.Vector3Fix(generator.Position), radius = radius });
        }

        return storageObject;
    }

    #endregion

    public void Update(float dt)
	{
       

		// When a step changes the radius, the reported circle uses the larger radius so it covers
		// both the old and the new extent. For example, shrinking from 2 to 1.5 reports radius 2.
		for (int i = 0; i < updatingGenerators.Count; i++) {
			float originalRadius = updatingGenerators [i].Radius;

			updatingGenerators [i].Update (dt);

			float newRadius =updatingGenerators [i].Radius;
			if ( originalRadius != newRadius )
			{
				OnChange (new SimpleGenerator (updatingGenerators [i].Position, Mathf.Max(originalRadius, newRadius)));
			}
		}

		// Finished generators are removed only after the loop, so the indices stay valid while it
		// runs. A circle that has shrunk away leaves the field too.
		updatingGenerators.RemoveAll(g => g.IsDone());
		// Done shrinking generators are collected and removed from shrinkingGenerators first.
		// RemoveEntanglementGenerator returns early for anything still in that list, so the order
		// matters.
		var shrunk = shrinkingGenerators.Where(g => g.IsDone()).ToList();
		shrinkingGenerators.RemoveAll(g => g.IsDone());
		shrunk.ForEach(g => this.RemoveEntanglementGenerator(g));

        if (edgesDirty)
        {
            noUpdatesinProgress = false;
            edgesDirty = false;
        }
        else
        {
            noUpdatesinProgress = true;
        }
	}

	/// <summary>
	/// Compares the results of GetBaseGenerator with ==, which is reference equality for interface
	/// types. A wrapper therefore matches another whenever both report the same base.
	/// </summary>
	bool IsEquivalent(IEntanglementGenerator g1, IEntanglementGenerator g2)
	{
		return g1.GetBaseGenerator () == g2.GetBaseGenerator ();
	}

    /// <summary>
    /// Calls to this method are compiled away unless ENTANGLEMENT_DEBUG is defined.
    /// </summary>
    [Conditional("ENTANGLEMENT_DEBUG")]
    public static void Log(string s)
    {
        UnityEngine.Debug.Log("#ent#" + s);
    }

	public void AddEntanglementGenerator(IEntanglementGenerator generator, float growTime = -1)
	{
		float shrinkTime = -1;

		if (growTime > 0 && shrinkTime > 0)
		{
			var temp = new GrowingShrinkingGenerator( new ImmobileGenerator(generator), growTime, shrinkTime);
			generator = temp;
            this.updatingGenerators.Add(temp);
            this.shrinkingGenerators.Add(temp);
        } 
		else 
		{
			// With no positive grow time, the circle appears at once at its full radius and is
			// never stepped by Update.
			generator = new ImmobileGenerator (generator);

			if (growTime > 0) 
			{
				var temp = new GrowingGenerator (generator, growTime, 0);
				this.updatingGenerators.Add (temp);
				generator = temp;
			}

		}

		this.generators.Add (generator);

		// The sound plays on every add, including restores from storage and moves.
		AudioManager.Instance().Play2DAudioOnSourcePool("SLUDGE_MOVEMENT", -1, AudioManager.MixerGroupType.Ui);
		this.OnChange(generator);
	}

	/// <summary>
	/// Removes every entry with the same base, then re-adds the same object. It is wrapped afresh,
	/// and the caches pick up its current position.
	/// </summary>
	public void MoveEntanglementGenerator(IEntanglementGenerator generator)
	{
		this.RemoveEntanglementGenerator(generator);
		this.AddEntanglementGenerator(generator);
	}

	/// <summary>
	/// Does nothing if the generator is already shrinking. Otherwise it drops every entry with a
	/// matching base. With a positive overTime, a ShrinkingGenerator over a SimpleGenerator copy is
	/// added back through AddEntanglementGenerator, so the circle stays until Update finds it done.
	/// Listeners always receive a copy of the removed circle.
	/// </summary>
	public void RemoveEntanglementGenerator(IEntanglementGenerator generator, float overTime = -1)
	{
		var found = shrinkingGenerators.Where(g => IsEquivalent(g, generator)).FirstOrDefault();
		if (found != null)
		{
			return;
		}
		this.generators.RemoveAll(g => IsEquivalent(g, generator));

		if (overTime > 0)
		{
			var temp = new ShrinkingGenerator( new SimpleGenerator( generator), overTime);
			this.shrinkingGenerators.Add(temp);
			this.updatingGenerators.Add(temp);
			this.AddEntanglementGenerator(temp);
		}
		this.OnChange(new SimpleGenerator(generator));
	}

	/// <summary>
	/// Unlike AddEntanglementGenerator, this places the GrowingGenerator in generators directly,
	/// without an ImmobileGenerator wrapper.
	/// </summary>
	public void GrowEntanglementGenerator(IEntanglementGenerator generator, float growTime, float initialSize)
	{
		AudioManager.Instance().Play2DAudioOnSourcePool("SLUDGE_MOVEMENT", -1, AudioManager.MixerGroupType.Sfx);
		this.RemoveEntanglementGenerator(generator);
		var newGenerator = new GrowingGenerator(generator, growTime, initialSize);
		this.updatingGenerators.Add(newGenerator);
		this.generators.Add(newGenerator);
		this.OnChange(newGenerator);
	}

	public void RemoveAllEntanglementGenerators(float overTime = -1)
	{
		// Iterates over a copy because RemoveEntanglementGenerator changes generators, which would
		// break a foreach over the live list.
		var temp = generators.ToList ();
		foreach (var g in temp)
		{
			this.RemoveEntanglementGenerator(g, overTime);
		}
	}

	/// <summary>
	/// Bounds and caches are rebuilt before listeners run, so a listener that queries the field
	/// sees the new state.
	/// </summary>
	public void OnChange(IEntanglementGenerator generator)
	{
		CalculateBoundingBox ();
		this.SetRadiusPositionCaches();
		edgesDirty = true;
		AlertListeners (generator);
	}


	void AlertListeners(IEntanglementGenerator generator)
	{
		foreach (var l in listeners)
		{
			l.OnChange (generator);
		}
	}

	/// <summary>
	/// Optimisation to speed up intense functions.
	/// </summary>
	void SetRadiusPositionCaches()
	{
		// Reads each Radius and Position once so that the frequent queries can index plain arrays.
		radiusCache = new float[generators.Count ];
		for (int i = 0; i < generators.Count; i++) {
			radiusCache[i] = generators [i].Radius;
		}

		positionCache = new Vector3[generators.Count ] ;
		for (int i = 0; i < generators.Count; i++) {
			positionCache[i] = generators [i].Position;
		}
	}



	void CalculateBoundingBox()
	{

		SetBoundingBox ();
		SetOuterBoundingBox ();
	}
		
	void SetBoundingBox()
	{

		if (generators.Count > 0) {
			// Each circle contributes a cube of half-size radius. For example, a circle at (1,0,0)
			// with r 2 gives min (-1,-2,-2) and max (3,2,2). With no generators the box is
			// zero-size at the origin.
			Vector3 min = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue),
			max = new Vector3 (float.MinValue, float.MinValue, float.MinValue);
			foreach (var entanglement in generators) {
				min = Vector3.Min (entanglement.Position - Vector3.one * entanglement.Radius, min);					
				max = Vector3.Max (entanglement.Position + Vector3.one * entanglement.Radius, max);
			}
			boundingBox.SetMinMax (min, max);
		} else {
			boundingBox.SetMinMax (new Vector3 (0,0,0), new Vector3 (0,0,0));
		}
	}

	void SetOuterBoundingBox()
	{

		// Reads the static brush width at each change, so a later width change takes effect only
		// on the next OnChange.
		float width = EntanglementFieldTesterBehaviour.sBrushWidth;
		var min = boundingBox.min - Vector3.one * width;
		var max = boundingBox.max + Vector3.one * width;
		outerboundingBox.SetMinMax (min, max);
	}
		


	/// <summary>
	/// Returns the entangled point closest to this point
	/// </summary>
	public bool GetClosestEntangledPoint(Vector3 pos, ref Vector3 v)
	{
		// Uses the generator with the smallest signed distance to its edge. A point inside it is
		// returned as is. A point outside is projected onto the rim: for centre (0,0,0), r 2 and
		// pos (5,0,0), v becomes (2,0,0). With no generators, v is left untouched and the method
		// returns false.
		var entangledGen = GetClosestGenerator (pos);

		if (entangledGen != null) 
		{
			v = pos;

			if (!MathUtil.WithinDistance(pos, entangledGen.Position, entangledGen.Radius))
			{
				var v1 = pos - entangledGen.Position;
				var v2 = v1.normalized;
				v = entangledGen.Position + entangledGen.Radius * v2;
			}
		}
		return entangledGen != null;
	}

	/// <summary>
	/// Return the closest daughter generator of this position
	/// </summary>
	ICircle GetClosestGenerator(Vector3 pos)
	{
		var minDist = float.MaxValue;
		ICircle bestGen = null;

		for (int i = 0; i < generators.Count; i++) {
			var gen = generators [i];

			// Distance minus radius is negative inside a circle, so the circle that pos is deepest
			// inside wins. Both values come from the caches.
			var distance = MathUtil.Distance (pos, positionCache [i]);
			distance -= radiusCache [i];

			if (distance < minDist){
				minDist = distance;
				bestGen = gen;
			}
		}

		return bestGen;
	}

	public bool DistanceTo(Vector3 pos, out float dist)
	{
		dist = 0;
		// The cached search picks the circle, but the distance then uses its live Position and
		// Radius, clamped to 0 inside.
		var closestGen = GetClosestGenerator(pos);
		if (closestGen != null) 
		{
			dist = MathUtil.Distance (closestGen.Position, pos);
			var radius = closestGen.Radius;
			if(dist < radius)
			{
				dist = 0;
			}
			else{
				dist = dist - radius;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Is c2 contained within c1
	/// </summary>
	bool CircleInsideCircle(IEntanglementGenerator c1, IEntanglementGenerator c2)
	{
		var dist = MathUtil.Distance(c1.Position, c2.Position);
		// The test is strict: with r1 5, a centre distance of 2 and r2 3, it gives 5 > 5, which is
		// false. A circle is therefore never inside itself.
		return c1.Radius > dist + c2.Radius;
	}
	
	/// <summary>
	/// check to see if an entanglement is FULLY contained within the current one
	/// </summary>
	public bool IsContained(IEntanglementGenerator g)
	{
		foreach(var g0 in generators)
		{
			if(CircleInsideCircle(g0, g))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the absolute distance to the nearest circle rim, whether pos is inside or outside.
	/// For r 3 at distance 1 this gives 2. With no generators it returns float.MaxValue.
	/// </summary>
	public float DistanceToEdge(UnityEngine.Vector3 pos)
	{
		float ans = float.MaxValue;

		foreach (var generator in generators) 
		{
			var distance = MathUtil.Distance (generator.Position, pos);

			var radius = generator.Radius;

			distance = Mathf.Abs (radius - distance);

			if (distance < ans) {
				ans = distance;
			}
		}

		return ans;
	}

	public bool IsEntangled(UnityEngine.Vector3 pos)
	{
		// Cheap box rejection before the per-circle test. With no generators the loop finds
		// nothing, so the result is false.
		if (!boundingBox.Contains (pos)) {
			return false;
		}

		for(int i = 0; i < generators.Count; ++i ) 
		{			
			if ( MathUtil.WithinDistance(pos, positionCache[i], radiusCache[i]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// True only outside the enlarged box. A point inside the box may still be far from every
	/// circle.
	/// </summary>
	public bool WellOutsideEntanglement(UnityEngine.Vector3 pos)
	{
		return !outerboundingBox.Contains (pos);
	}

	/// <summary>
	/// True if pos is inside some circle or within distance of its rim, judged from the cached
	/// values.
	/// </summary>
	public bool WithinDistance(UnityEngine.Vector3 pos, float distance)
	{
		
		for(int i = 0; i < generators.Count; ++i ) 
		{			
			if ( MathUtil.WithinDistance(pos, positionCache[i], radiusCache[i] + distance))
			{
				return true;
			}
		}

		return false;
	}

	public List<IShrinkingGenerator> GetShrinkingGenerators()
	{
		// Returns the live list, so a caller's changes alter the field's own state.
		return this.shrinkingGenerators;
	}

	public void AddListener(IEntanglementChangeListener listener)
	{
		if (listener != null)
			listeners.Add(listener);
	}

	public void RemoveListener(IEntanglementChangeListener listener)
	{
		bool removed = listeners.Remove (listener);
	}

	public void DebugDraw()
	{
		foreach(var gen in generators)
		{
			Drawing.DrawCircle.ForDebug (gen.Position, gen.Radius, Color.magenta, 0, false, true);
		}
	}

	/// <summary>
	/// Draw gizmo circles for this entanglement field
	/// </summary>
	public void OnDrawGizmos()
	{
		foreach(var gen in generators)
		{
			Gizmos.color = new Color(0,1f,0,0.2f);
			Gizmos.DrawSphere(gen.Position, gen.Radius);
		}
	}

	public override string ToString() 
	{
		string ans = string.Empty;
		ans += "Generators:" + generators.Count;
		ans += "\n growing:" + updatingGenerators.Count;
		ans += "\n shrinking:" + shrinkingGenerators.Count;
		return ans;
	}

	public void StartSim()
	{
	}

	/// <summary>
	/// Only forwards to Update, while StartSim and EndSim do nothing.
	/// </summary>
	public void SimTime(float deltaTime)
	{
		Update(deltaTime);
	}

	public void EndSim()
	{
	}
}
