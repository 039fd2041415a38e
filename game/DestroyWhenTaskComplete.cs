/*
 * Destroys its GameObject once the quest manager's hint task no longer matches the task given to
 * Init.
 */
using UnityEngine;

public class DestroyWhenTaskComplete : MonoBehaviour 
{
	public Quest.QuestTask myTask;

	public void Init(Quest.QuestTask task)
	{
		myTask = task;
	}

	void Update () 
	{
		var task = QuestManager.Instance().GetTaskForHint();

		if (task != myTask)
		{
			Object.Destroy(gameObject);
		}
	}
}
