/*
 * Lets a mill run at most one job at a time. FindJobFor decides both the drag feedback and what a
 * drop starts. A drop pays the job's input recipe and starts its timer. AdvanceJob, fed by frame
 * time in Update or by a given span in SimTime, pays the rewards when the timer runs out. The
 * current job and its remaining time are saved and restored.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// A mill (plaza) runs one of its data's plaza jobs at a time. Dropping a job's input item on the
/// mill pays the input recipe and starts that job; after its jobTime the job pays its stardust and
/// XP rewards.
/// </summary>
public class PocoMillFunction : PocoShrineFunction
{
	public readonly MillFunctionData data;

	private PocoPlazaJobInfo currentJob;
	private float jobTimeRemaining;

	public PocoMillFunction(PocoShrine parentShrine, MillFunctionData data) : base(parentShrine)
	{
		this.data = data;
	}

	public PocoMillFunction(PocoShrine parentShrine, MillFunctionData data, StorageObject storageObject) : base(parentShrine)
	{
		this.data = data;
		// With no saved job the mill starts idle with jobTimeRemaining at 0.
		if (storageObject.job != null)
		{
			currentJob = new PocoPlazaJobInfo(storageObject.job);
			jobTimeRemaining = storageObject.jobTimeRemaining;
		}
	}

	public override void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item)
	{
		Dragging.DragManager dragManager = Dragging.DragManager.Instance;
		if (dragManager)
		{
			// The drop spot is marked valid whenever a matching job exists; affordability is
			// checked only on the drop itself.
			dragManager.ValidSpecialDropLocation = FindJobFor(item) != null;
		}
	}

	public override void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrag)
	{
		PocoPlazaJobInfo job = FindJobFor(itemDrag);
		// An unaffordable drop does nothing and takes no items.
		if (job == null || !job.inputRecipe.CanAfford())
		{
			return;
		}
		job.inputRecipe.item.RemoveFromUser(job.inputRecipe.amount);
		currentJob = job;
		jobTimeRemaining = job.jobTime;
		CoreController.Instance().QueueSaveLevel();
	}

	/// <summary>
	/// The job whose input is the dropped item, when the mill works and is free.
	/// </summary>
	private PocoPlazaJobInfo FindJobFor(UIManager.InventoryItemOnYou itemDrag)
	{
		// Gives null while a job runs, while the shrine is not functional or when there are no
		// jobs; otherwise it matches by item name, first job first.
		if (itemDrag == null || itemDrag.item == null || currentJob != null || !Shrine.IsFunctional() || data.plazaJobs == null)
		{
			return null;
		}
		foreach (PocoPlazaJobInfo job in data.plazaJobs)
		{
			if (job.inputRecipe != null && job.inputRecipe.item && job.inputRecipe.item.name == itemDrag.item.name)
			{
				return job;
			}
		}
		return null;
	}

	public override void Update()
	{
		AdvanceJob(Time.deltaTime);
	}

	public override void SimTime(float deltaTime)
	{
		AdvanceJob(deltaTime);
	}

	private void AdvanceJob(float deltaTime)
	{
		if (currentJob == null)
		{
			return;
		}
		// Overshoot is dropped: a 30 s job given a SimTime of 100 finishes once, and the 70 extra
		// seconds start nothing.
		jobTimeRemaining -= deltaTime;
		if (jobTimeRemaining > 0f)
		{
			return;
		}

		PocoPlazaJobInfo done = currentJob;
		currentJob = null;
		jobTimeRemaining = 0f;

		CoreController.Instance().stardustScore += done.stardustReward;
		if (done.experienceReward > 0)
		{
			LevelUpManager.Instance().AddXpToPlayerUpdateLevel(done.experienceReward);
		}
		// The loot effect appears only when the data has a lootShooter and the shrine has a
		// GameObject.
		if (data.lootShooter && GameObject)
		{
			Object.Instantiate(data.lootShooter, Position, Quaternion.identity);
		}
		CoreController.Instance().QueueSaveLevel();
	}

	public override string GetShrineFunctionAsString()
	{
		return "MILL";
	}

	public override string GetDebugStatusText()
	{
		// CeilToInt rounds up, so 0.3 s left shows as "job 1s".
		return "MILL\n" + (currentJob == null ? "idle" : "job " + Mathf.CeilToInt(jobTimeRemaining) + "s");
	}

	public override string ToStorageString()
	{
		StorageObject storageObject = new StorageObject
		{
			job = currentJob != null ? currentJob.ToStorageObject() : null,
			jobTimeRemaining = jobTimeRemaining
		};
		return JsonMapper.ToJson(storageObject);
	}

	public class StorageObject
	{
		public PocoPlazaJobInfo.StorageObject job;
		public float jobTimeRemaining;
	}
}
