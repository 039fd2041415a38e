/*
 * Keeps a list of weather conditions as skills along with a maximum set at construction. Skills
 * are added and removed on that list, counted per condition and joined into a comma-separated
 * string.
 */
using System;
using System.Collections.Generic;

public class WeatherSkillList
{
    private List<WeatherManager.Condition> skills = new List<WeatherManager.Condition>();

    public WeatherSkillList()
    {
        MaxSkills = 1;
    }

    public WeatherSkillList(List<WeatherManager.Condition> skills, int maxSkills)
    {
        // Keeps the caller's list itself, so later changes on either side are shared.
        this.skills = skills;
        this.MaxSkills = maxSkills;
    }

    public int MaxSkills { get; private set; }

    public void AddSkill(WeatherManager.Condition condition)
    {
        skills.Add(condition);
    }

    public void RemoveSkill(WeatherManager.Condition condition)
    {
        // List.Remove drops only the first match, and AddSkill allows duplicates.
        skills.Remove(condition);
    }
    
    public int SkillCount(WeatherManager.Condition condition)
    {
        return ArrayUtil.Count(skills, c => condition == c);
    }
    
    public List<WeatherManager.Condition> ListForSave()
    {
        // Returns the live list, not a copy.
        return skills;
    }

    public override string ToString()
    {
        return string.Join(",",
                ArrayUtil.ToArray(ArrayUtil.Select(skills, a=>a.ToString())));
    }
}
