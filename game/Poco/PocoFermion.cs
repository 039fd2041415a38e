using System;
using System.Collections.Generic;
using Fermion;
using LitJson;
using UnityEngine;

/// <summary>
/// One fermion (a quark creature) in the world: its type, place, weather skills and shelter, and
/// its stack of states. The scene object (FermionBehaviour) exists only while the poco is shown;
/// the states run either way, from Update.
/// </summary>
public class PocoFermion : IPoco
{
	public enum WalkType
	{
		WalkTypeIdle = 0,
		WalkTypeWalk = 1,
		WalkTypeRun = 2,
	}

	/// <summary>
	/// Save record. states holds the stack from the bottom up, without the base state and the
	/// passing ones (picked up, teleporting).
	/// </summary>
	public class StorageObject : IStorageObject
	{
		public string id;
		public string fermionType;
		public float locationX;
		public float locationY;
		public float locationZ;
		public float yAngle;
		public string shelterId;
		public string heroTileUniqueName;
		public List<string> weatherSkills;
		public List<FermionState.StorageObject> states;
	}

	private Vector3 position;
	private float angle;
	private string shelterId;
	private PocoShelterShrineFunction _shelter;
	private TerrainChunk currentChunk;

	/// <summary>
	/// A new fermion of the definition at data's index, standing at position and turned by angle
	/// degrees about y.
	/// </summary>
	public PocoFermion(FermionData data, Vector3 position, float angle)
		: this(DefinitionAt(data.fermionDefinitionIndex), position, angle)
	{
	}

	private PocoFermion(FermionDefinition def, Vector3 position, float angle)
	{
		Id = Guid.NewGuid();
		FermionDef = def;
		this.position = position;
		this.angle = angle;
		HeroTileUniqueName = string.Empty;
		WeatherSkills = new WeatherSkillList(new List<WeatherManager.Condition> { def.defaultSkill }, 1);
		fsm = new FermionStateMachine(this, new IDLE());
	}

	public PocoFermion(StorageObject storageObject)
	{
		Guid id;
		Id = Guid.TryParse(storageObject.id, out id) ? id : Guid.NewGuid();
		FermionDef = DefinitionOf(ParseType(storageObject.fermionType));
		position = new Vector3(storageObject.locationX, storageObject.locationY, storageObject.locationZ);
		angle = storageObject.yAngle;
		shelterId = storageObject.shelterId;
		HeroTileUniqueName = storageObject.heroTileUniqueName ?? string.Empty;

		var skills = new List<WeatherManager.Condition>();
		if (storageObject.weatherSkills != null)
		{
			foreach (var skill in storageObject.weatherSkills)
			{
				skills.Add((WeatherManager.Condition)Enum.Parse(typeof(WeatherManager.Condition), skill));
			}
		}
		// The menus read the first skill, so there is always one.
		if (skills.Count == 0)
		{
			skills.Add(FermionDef.defaultSkill);
		}
		WeatherSkills = new WeatherSkillList(skills, Math.Max(1, skills.Count));

		fsm = new FermionStateMachine(this, new IDLE());
		if (storageObject.states != null)
		{
			foreach (var stateObject in storageObject.states)
			{
				FermionState state = FermionStateMachine.CreateState(stateObject);
				if (state == null)
				{
					continue;
				}
				if (state is ASLEEP)
				{
					isAsleepNoInteraction = true;
				}
				PushState(state);
			}
		}
	}

	#region Definitions

	public FermionDefinitionData fermionDefinitions
	{
		get { return CoreController.Instance().coreControllerData.fermionDefinitionData; }
	}

	public FermionDefinition FermionDef { get; private set; }

	private static FermionDefinitionData Definitions
	{
		get { return CoreController.Instance().coreControllerData.fermionDefinitionData; }
	}

	private static FermionDefinition DefinitionAt(int index)
	{
		var list = Definitions.fermionDefinitionList;
		return list[index >= 0 && index < list.Count ? index : 0];
	}

	/// <summary>
	/// An unknown type falls back to the first definition, as the index lookup does.
	/// </summary>
	private static FermionDefinition DefinitionOf(FermionType type)
	{
		return DefinitionAt(Definitions.GetFermionDefinitionIndexFromType(type));
	}

	private static FermionType ParseType(string type)
	{
		FermionType result;
		return Enum.TryParse(type, out result) ? result : FermionType.UP;
	}

	#endregion

	#region IPoco

	public Guid Id { get; private set; }
	public string HeroTileUniqueName { get; set; }

	/// <summary>
	/// The behaviour of the scene object while the fermion is shown, else null.
	/// </summary>
	public FermionBehaviour FermionBehaviour { get; private set; }

	public GameObject GameObject
	{
		get { return FermionBehaviour ? FermionBehaviour.gameObject : null; }
	}

	/// <summary>
	/// The scene object's position while shown, else the last known one.
	/// </summary>
	public Vector3 Position
	{
		get { return FermionBehaviour ? FermionBehaviour.transform.position : position; }
	}

	public float Angle
	{
		get { return FermionBehaviour ? FermionBehaviour.transform.eulerAngles.y : angle; }
	}

	/// <summary>
	/// Outside the entangled area.
	/// </summary>
	public bool Sludged
	{
		get { return !EntanglementField.Instance().IsEntangled(Position); }
	}

	public bool Draggable
	{
		get { return FermionDef.canBeDragged && CurrentState.CanBeDragged; }
	}

	/// <summary>
	/// "fermion:" and the type, as quest goals name it ("fermion" matches every type).
	/// </summary>
	public string Descriptor
	{
		get { return "fermion" + BrasarixLangConstants.DESCRIPTOR_SEPERATOR + FermionDef.type; }
	}

	/// <summary>
	/// Its timers catch up on the time the game was away, as the shrines' do.
	/// </summary>
	public void Start()
	{
		CoreController core = CoreController.Instance();
		if (core)
		{
			core.AddToSimList(this);
		}
	}

	public void Update()
	{
		fsm.Update();
		RememberTransform();
	}

	public void Show()
	{
		if (FermionBehaviour)
		{
			return;
		}

		GameObject prefab = CoreController.Instance().coreControllerData.fermionPrefab;
		if (!prefab)
		{
			Debug.LogError("PocoFermion.Show: no fermion prefab");
			return;
		}

		GameObject go = UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(0, angle, 0));
		go.name = "Fermion_" + FermionDef.type;
		FermionBehaviour behaviour = go.GetComponent<FermionBehaviour>();
		behaviour.fermionDefinitionIndex = fermionDefinitions.GetFermionDefinitionIndexFromType(FermionDef.type);
		FermionBehaviour = behaviour;
		behaviour.InitFromPoco(this);
		CurrentState.OnShow();
	}

	public void Hide()
	{
		if (!FermionBehaviour)
		{
			FermionBehaviour = null;
			return;
		}

		RememberTransform();
		CurrentState.OnHide();
		FermionBehaviour.DestroyClueObject();
		UnityEngine.Object.Destroy(FermionBehaviour.gameObject);
		FermionBehaviour = null;
	}

	/// <summary>
	/// The states are left one by one, so they give back what they hold (end points, clues).
	/// </summary>
	public void OnRemove()
	{
		ClearStack();
		Hide();
	}

	/// <summary>
	/// Puts the fermion at position and moves it to the terrain chunk there.
	/// </summary>
	public void OnMove(Vector3 position)
	{
		this.position = position;
		if (FermionBehaviour)
		{
			FermionBehaviour.transform.position = position;
		}

		TerrainManager terrain = TerrainManager.Instance();
		if (terrain)
		{
			terrain.CheckMoveChunk(this, currentChunk);
		}
		QueueSave();
	}

	public void OnChunkChange(TerrainChunk chunk)
	{
		currentChunk = chunk;
		if (chunk == null)
		{
			return;
		}

		if (chunk.isActiveAndEnabled)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	public void ReceiveOnLevelUpBroadcast(bool success = true)
	{
	}

	private void RememberTransform()
	{
		if (FermionBehaviour)
		{
			position = FermionBehaviour.transform.position;
			angle = FermionBehaviour.transform.eulerAngles.y;
		}
	}

	#endregion

	#region Storage

	public StorageObject ToStorageObject()
	{
		Vector3 location = Position;
		var states = new List<FermionState.StorageObject>();
		foreach (FermionState state in fsm.States)
		{
			if (state is TELEPORT)
			{
				// A fermion saved on its way is stored where it was going.
				location = ((TELEPORT)state).Target;
				continue;
			}
			if (state is IDLE || state is PICKED)
			{
				continue;
			}
			states.Add(state.ToStorageObject());
		}

		var skills = new List<string>();
		foreach (var skill in WeatherSkills.ListForSave())
		{
			skills.Add(skill.ToString());
		}

		PocoShelterShrineFunction home = shelter;
		return new StorageObject
		{
			id = Id.ToString(),
			fermionType = FermionDef.type.ToString(),
			locationX = location.x,
			locationY = location.y,
			locationZ = location.z,
			yAngle = Angle,
			shelterId = home != null && home.Shrine != null ? home.Shrine.Id.ToString() : shelterId,
			heroTileUniqueName = HeroTileUniqueName,
			weatherSkills = skills,
			states = states,
		};
	}

	public string ToStorageString()
	{
		return JsonMapper.ToJson(ToStorageObject());
	}

	#endregion

	#region ITimeSimable

	public void StartSim()
	{
	}

	/// <summary>
	/// Time passed while away counts down the current state's timer; the state acts on it at its
	/// next update.
	/// </summary>
	public void SimTime(float deltaTime)
	{
		CurrentState.SimTime(deltaTime);
	}

	public void EndSim()
	{
	}

	#endregion

	#region Fermion

	public WeatherSkillList WeatherSkills { get; private set; }

	/// <summary>
	/// The shrine the fermion is dragged over or works at.
	/// </summary>
	public ShrineBehaviour ShrineTarget { get; set; }

	/// <summary>
	/// The shelter the fermion belongs to; a restored fermion finds it by the shelter shrine's id.
	/// </summary>
	public PocoShelterShrineFunction shelter
	{
		get
		{
			if (_shelter == null && !string.IsNullOrEmpty(shelterId))
			{
				_shelter = FindShelter(shelterId);
			}
			return _shelter;
		}
		set
		{
			_shelter = value;
			shelterId = value != null && value.Shrine != null ? value.Shrine.Id.ToString() : null;
		}
	}

	private static PocoShelterShrineFunction FindShelter(string shrineId)
	{
		PocoManager manager = PocoManager.Instance();
		Guid id;
		if (!manager || !Guid.TryParse(shrineId, out id))
		{
			return null;
		}
		var shrine = manager.GetPocoById(id) as PocoShrine;
		return shrine == null ? null : shrine.GetFunction<PocoShelterShrineFunction>();
	}

	public WalkType walkType { get; set; }

	/// <summary>
	/// Set while the fermion sleeps for the night: it shows its inactive body and a drop only
	/// moves it.
	/// </summary>
	public bool isAsleepNoInteraction { get; set; }

	/// <summary>
	/// Set while the player holds the fermion.
	/// </summary>
	public bool isSelected { get; set; }

	/// <summary>
	/// Set while the fermion's info menu is open; an idle fermion then stands still.
	/// </summary>
	public bool menuShowing { get; set; }

	#endregion

	#region State stack

	public FermionStateMachine fsm { get; private set; }

	public FermionState CurrentState
	{
		get { return fsm.CurrentState; }
	}

	/// <summary>
	/// The stack from the top down, one line.
	/// </summary>
	public string DebugStateStackString
	{
		get
		{
			var names = new List<string>();
			var states = fsm.States;
			for (int i = states.Count - 1; i >= 0; i--)
			{
				names.Add(states[i].GetType().Name);
			}
			return "stack:" + string.Join(",", names.ToArray()) + "\n";
		}
	}

	public void PushState(FermionState state)
	{
		fsm.PushState(state);
	}

	public void PopState()
	{
		// Leaving the night's sleep shows the awake body again.
		if (CurrentState is ASLEEP)
		{
			isAsleepNoInteraction = false;
		}
		fsm.PopState();
	}

	/// <summary>
	/// Back to the base state: every other state is left.
	/// </summary>
	public void ClearStack()
	{
		isAsleepNoInteraction = false;
		fsm.ClearStack();
	}

	public bool IsInState(Type type)
	{
		return fsm.HasStateInStack(type);
	}

	public bool IsInState<T>() where T : FermionState
	{
		return fsm.HasStateInStack<T>();
	}

	/// <summary>
	/// At work for a shrine or out searching the world.
	/// </summary>
	public bool InDoJobState()
	{
		return IsInState<DOJOB>() || IsInState<SEARCHWORLD>();
	}

	/// <summary>
	/// Asleep at night, awake by day: an idle fermion falls asleep when the day is over, and a
	/// sleeping one wakes when it is back. Without a day cycle it is always day.
	/// </summary>
	public void CheckDayNight()
	{
		DayNightController dayNight = DayNightController.Instance();
		bool night = dayNight && !dayNight.IsDayTime();

		if (night)
		{
			if (CurrentState is IDLE && !IsInState<ASLEEP>())
			{
				isAsleepNoInteraction = true;
				PushState(new ASLEEP());
				PlaySound(FermionDef.sleepAudioId);
			}
		}
		else if (CurrentState is ASLEEP)
		{
			PopState();
		}
	}

	/// <summary>
	/// Teleports to position; on arrival the fermion goes on in state (pushed then, unless it is
	/// already on the stack).
	/// </summary>
	public void TeleportToState(Vector3 position, FermionState state)
	{
		PushState(new TELEPORT(position, state));
	}

	/// <summary>
	/// Puts the fermion to work at the shrine it was dropped on, if that shrine takes it.
	/// </summary>
	public bool StartJobIfAble()
	{
		ShrineBehaviour target = ShrineTarget;
		if (!target || !target.IsValidDragTarget(this))
		{
			return false;
		}

		PocoShrine shrine = FindShrine(target);
		if (shrine == null)
		{
			return false;
		}

		ClearStack();
		PushState(new DOJOB(shrine));
		SomethingHappened(BrasarixEvent.QuarkJob, shrine.Descriptor);
		QueueSave();
		return true;
	}

	private static PocoShrine FindShrine(ShrineBehaviour behaviour)
	{
		PocoManager manager = PocoManager.Instance();
		if (!manager)
		{
			return null;
		}
		foreach (var shrine in manager.GetPocoOfType<PocoShrine>())
		{
			if (shrine.ShrineBehaviour == behaviour)
			{
				return shrine;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends the fermion out to search the world (outside the entangled area) at position. That
	/// takes a weather harvester of the fermion's weather.
	/// </summary>
	public bool StartSearchWorld(Vector3 position)
	{
		if (EntanglementField.Instance().IsEntangled(position) || !HarvesterOfMyWeatherExists())
		{
			return false;
		}

		ClearStack();
		OnMove(position);
		PushState(new SEARCHWORLD(position));
		SomethingHappened(BrasarixEvent.QuarkJob, string.Empty);
		return true;
	}

	private bool HarvesterOfMyWeatherExists()
	{
		PocoManager manager = PocoManager.Instance();
		if (!manager)
		{
			return false;
		}
		foreach (var harvester in manager.GetPocoShrineFunctions<PocoWeatherHarvester>())
		{
			if (harvester.HarvestType == FermionDef.defaultSkill)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stops a job or a search; a fermion out in the sludge comes back into the field.
	/// </summary>
	public bool CancelJob()
	{
		if (!InDoJobState())
		{
			return false;
		}

		ClearStack();
		ReturnToField();
		QueueSave();
		return true;
	}

	/// <summary>
	/// Sends the fermion to rest in its shelter (where it stands, without one).
	/// </summary>
	public void RecallToShelter()
	{
		ClearStack();
		SomethingHappened(BrasarixEvent.QuarkRest, string.Empty);

		PocoShelterShrineFunction home = shelter;
		if (home != null && home.Shrine != null && MathUtil.DistanceXZ(Position, home.Shrine.Position) > ArrivalDistance)
		{
			TeleportToState(home.Shrine.Position, new RESTATSHELTERSTATE());
		}
		else
		{
			PushState(new RESTATSHELTERSTATE());
		}
		QueueSave();
	}

	/// <summary>
	/// A fermion outside the entangled area teleports back: to its shelter, else to the nearest
	/// entangled point.
	/// </summary>
	public void ReturnToField()
	{
		Vector3 pos = Position;
		if (EntanglementField.Instance().IsEntangled(pos))
		{
			return;
		}

		PocoShelterShrineFunction home = shelter;
		Vector3 target = pos;
		if (home != null && home.Shrine != null)
		{
			target = home.Shrine.Position;
		}
		else if (!EntanglementField.Instance().GetClosestEntangledPoint(pos, ref target))
		{
			return;
		}
		TeleportToState(target, null);
	}

	/// <summary>
	/// A weather gem of one of the fermion's skills may be dropped on an awake fermion.
	/// </summary>
	public bool ValidInventoryDrop(UIManager.InventoryItemOnYou item)
	{
		if (item == null || isAsleepNoInteraction || IsInState<RESTATSHELTERSTATE>())
		{
			return false;
		}

		var gem = item.item as WeatherGemDefinitionData;
		return gem != null && WeatherSkills.SkillCount(gem.weatherCondition) > 0;
	}

	#endregion

	#region Helpers for the states

	/// <summary>
	/// How close (on the ground plane) counts as arrived.
	/// </summary>
	public const float ArrivalDistance = 0.1f;

	/// <summary>
	/// Steps towards target on the ground plane at speed, turning to face the way; true once
	/// there.
	/// </summary>
	public bool MoveTowards(Vector3 target, float speed, float deltaTime)
	{
		Vector3 pos = Position;
		Vector3 to = new Vector3(target.x - pos.x, 0f, target.z - pos.z);
		float distance = to.magnitude;
		float step = speed * deltaTime;

		Vector3 next;
		bool arrived = distance <= Mathf.Max(step, ArrivalDistance);
		if (arrived)
		{
			next = new Vector3(target.x, pos.y, target.z);
		}
		else
		{
			next = pos + to / distance * step;
		}

		if (FermionBehaviour)
		{
			Transform t = FermionBehaviour.transform;
			t.position = next;
			if (distance > ArrivalDistance)
			{
				Quaternion look = Quaternion.LookRotation(to);
				t.rotation = Quaternion.Slerp(t.rotation, look, fermionDefinitions.fermionRotationSpeed * deltaTime);
			}
		}
		else if (distance > ArrivalDistance)
		{
			angle = Quaternion.LookRotation(to).eulerAngles.y;
		}
		position = next;
		return arrived;
	}

	public void PlaySound(string id)
	{
		if (GameObject && !string.IsNullOrEmpty(id) && AudioManager.Instance())
		{
			AudioManager.Instance().PlayAudioOnPoco(this, id, -1, AudioManager.Instance().fermionsMixerGrp);
		}
	}

	private static void QueueSave()
	{
		CoreController core = CoreController.Instance();
		if (core)
		{
			core.QueueSaveLevel();
		}
	}

	public void SomethingHappened(BrasarixEvent evnt, string target)
	{
		QuestManager quests = QuestManager.Instance();
		if (quests)
		{
			quests.SomethingHappened(evnt, Descriptor, target, 1);
		}
	}

	#endregion
}

namespace Poco
{
	/// <summary>
	/// Builds fermions from a FermionData (the index of their definition) or a save record.
	/// </summary>
	public class PocoFermionFactory : IPocoFactory
	{
		public IPoco CreateFromData(ScriptableObject data, Vector3 pos, float angle)
		{
			return new PocoFermion((FermionData)data, pos, angle);
		}

		public IPoco CreateFromStorageObject(IStorageObject storageObject)
		{
			return new PocoFermion((PocoFermion.StorageObject)storageObject);
		}

		public GameObject InstantiateFromIPoco(IPoco poco)
		{
			poco.Show();
			return poco.GameObject;
		}
	}
}
