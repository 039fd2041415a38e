/*
 * A requirement that is met once QuestManager reports the quest named by questName complete. Its
 * default name is "Quest Completed:" followed by that name.
 */
using UnityEngine;

public class QuestCompletedRequirement : RequirementSO
{
    public string questName;

    protected override bool IsMetInternal()
    {
        return ScopedSingletonBehaviour<QuestManager>.Instance.QuestIsComplete(questName);
    }

    protected override string NiceNameInternal
    {
        get
        {
            return "Quest Completed:" + questName;
        }
    }
}
