/*
 * Spawns loot "gem" animations that fly from a world position to a registered UI target, plus a
 * floating "+amount" text at the target. ShootLoot finds the target, queues an ItemShooter burst
 * and fires the text right away. Update then releases that burst's gems over time along the
 * launchSpeed curve and drops the burst once its duration has passed. Targets register by name
 * through LootShootTarget, and ShootLoot gives up when no target of the item's displayName exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootShooterManager : ScopedSingletonBehaviour<LootShooterManager>
{
    /// <summary>
    /// One pending burst of gems. shootCount counts the gems spawned so far, and curveIndex -1
    /// means a random curve for each gem.
    /// </summary>
    private class ItemShooter
    {
        public Vector3 worldPosition;
        public Vector3 endPosition;
        public ItemBaseInfo item;
        public int amount;

        public float shootDuration;
        public int shootCount;

        public float lifetime;
        
        public int curveIndex;
        public bool positiveX;
    }

    public GameObject gemFloater;
    public LootShooterSettings animSettings;
    public ItemBaseInfo stardustItem, xpItem, pcItem;

    private bool alreadyPopulated = false;
    /// <summary>
    /// Name-to-target registry, searched linearly; the first entry with a matching key wins.
    /// </summary>
    private List<KeyValuePair<string, LootShootTarget>> lootShootTargets;

    private List<ItemShooter> itemShooters;

    private void OnDestroy()
    {
        Debug.Log("#SCOPEDSINGLETON#OnDestroy LootShooterManager");
        Destroy();
    }

    private void Awake()
    {
        Debug.Log("#SCOPEDSINGLETON#Create LootShooterManager");
        itemShooters = new List<ItemShooter>();
        lootShootTargets = new List<KeyValuePair<string, LootShootTarget>>();
    }

    public void ShootLoot(Vector3 worldPosition, ItemBaseInfo item, int amount, float delay = 0)
    {
        if (!alreadyPopulated)
        {
            alreadyPopulated = true;
        }

        Vector3 endPosition = Vector3.zero;
        LootShootTarget baseTarget = GetLootShootTarget(item);
        if (baseTarget != null)
        {
            // Uses the RectTransform's world position, so the target must be a UI element.
            endPosition = baseTarget.gameObject.GetComponent<RectTransform>().position;
        }
        else
        {
            Debug.LogError("No loot shoot target found for: " + item.displayName);
            return;
        }

        int curveIndex = -1;
        bool positiveX = false;

        // When direction is not randomized per gem, one random curve and side are chosen here for
        // the whole burst. Otherwise curveIndex stays -1 and Update rolls a new one for each gem.
        if (!animSettings.randomizeDirection)
        {
            curveIndex = Random.Range(0, animSettings.lstDirections.Count);
            positiveX = Random.Range(0, 2) > 0;
        }

        Transform canvasTransform = UIManager.Instance().mainCanvas.transform;

        ItemShooter itemShooter = new ItemShooter();

        itemShooter.worldPosition = worldPosition;
        itemShooter.endPosition = endPosition;
        itemShooter.item = item;
        // Only the gem count is capped by maxGems. The text below still shows the full amount, so
        // with maxGems 20, an amount of 500 shows "+500" but spawns 20 gems.
        itemShooter.amount = Mathf.Min(amount, animSettings.maxGems);
        itemShooter.shootDuration = animSettings.totalTime;
        itemShooter.shootCount = 0;
        itemShooter.lifetime = 0.0f;
        itemShooter.curveIndex = curveIndex;
        itemShooter.positiveX = positiveX;

        itemShooters.Add(itemShooter);

        GameObject floater = Instantiate(Resources.Load<GameObject>(("PFB_InGameText")));
        TextFloater textFloater = floater.GetComponent<TextFloater>();
        floater.transform.parent = canvasTransform;
        // The text appears at the target after the caller's delay plus initialTextDelay,
        // independently of the gem burst.
        textFloater.Fire(endPosition, animSettings.textSettings.duration, MakeDisplayString(item, amount), animSettings.textSettings, delay + animSettings.initialTextDelay, item);
    }

    /// <summary>
    /// Shoots several items from one spot and staggers their texts: with cumulativeTextDelay 0.5,
    /// the first item's delay is 0, the second's 0.5 and the third's 1.0.
    /// </summary>
    public void ShootLoot(Vector3 worldPosition, List<CurrencyCost> items)
    {
        float cumulativeDelay = 0.0f;

        foreach (CurrencyCost cc in items)
        {
            ShootLoot(worldPosition, cc.item, cc.amount, cumulativeDelay);
            cumulativeDelay += GetCumulativeDelay();
        }
    }

    public void Update()
    {
        alreadyPopulated = false;

        for (int i = 0; i < itemShooters.Count; i++)
        {
            ItemShooter itemShooter = itemShooters[i];

            itemShooter.lifetime += Time.deltaTime;
            // progress grows past 1 once lifetime exceeds shootDuration.
            float progress = itemShooter.lifetime / itemShooter.shootDuration;
            float launchSpeed = animSettings.launchSpeed.Evaluate(progress);
            // launchSpeed is read as the fraction of the burst released so far. With amount 10 and
            // a curve value of 0.35, ceil(3.5) gives 4, so gems spawn until four exist in total.
            // If the curve never reaches 1, fewer than amount gems are spawned.
            int shootsNeeded = Mathf.CeilToInt(launchSpeed * itemShooter.amount);

            while (itemShooter.shootCount < shootsNeeded)
            {
                // The target is looked up again for every gem, so a moved target is followed. If
                // the target has been removed, the last known endPosition is kept.
                LootShootTarget target = GetLootShootTarget(itemShooter.item);
                if (target != null)
                {
                    itemShooter.endPosition = target.gameObject.GetComponent<RectTransform>().position;
                }

                // Override the curves if necessary
                int curveIndex;
                bool positiveX;

                if (itemShooter.curveIndex == -1)
                {
                    curveIndex = Random.Range(0, animSettings.lstDirections.Count);
                    positiveX = Random.Range(0, 2) > 0;
                }
                else
                {
                    curveIndex = itemShooter.curveIndex;
                    positiveX = itemShooter.positiveX;
                }


                Transform canvasTransform = UIManager.Instance().mainCanvas.transform;

                GameObject gem = Instantiate(gemFloater);
                LootFloater floater = gem.GetComponent<LootFloater>();
                gem.transform.parent = canvasTransform;
                gem.transform.localScale = Vector3.one;
                floater.directionCurve = animSettings.lstDirections[curveIndex];
                floater.speedCurve = animSettings.speed;
                floater.scaleCurve = animSettings.scale;

                // Every gem flies for totalTime, whatever the burst's launch timing.
                floater.Fire(itemShooter.worldPosition, itemShooter.endPosition, animSettings.totalTime, positiveX, itemShooter.item, animSettings);

                itemShooter.shootCount += 1;
            }

            if (itemShooter.lifetime >= itemShooter.shootDuration)
            {
                // Stepping i back after RemoveAt keeps the next burst, which has shifted into slot
                // i, from being skipped this frame.
                itemShooters.RemoveAt(i);
                i--;
            }
        }
    }

    public float GetCumulativeDelay()
    {
        return animSettings.cumulativeTextDelay;
    }

    // PUBLIC TARGET  METHODS

    public bool RegisterLootShootTarget(string key, LootShootTarget target)
    {
        foreach (KeyValuePair<string, LootShootTarget> pair in lootShootTargets)
        {
            if (pair.Key == key)
            {
                return false;
            }
        }

        lootShootTargets.Add(new KeyValuePair<string, LootShootTarget>(key, target));
        return true;
    }

    /// <summary>
    /// Items are keyed by displayName, the same key the ItemBaseInfo lookups use.
    /// </summary>
    public bool RegisterLootShootTarget(ItemBaseInfo item, LootShootTarget target)
    {
        return RegisterLootShootTarget(item.displayName, target);
    }

    public LootShootTarget GetLootShootTarget(string key)
    {
        foreach (KeyValuePair<string, LootShootTarget> pair in lootShootTargets)
        {
            if (pair.Key == key)
            {
                return pair.Value;
            }
        }
        // Returns null when nothing is registered under the key; ShootLoot treats that as an
        // error.
        return null;
    }

    public LootShootTarget GetLootShootTarget(ItemBaseInfo item)
    {
        return GetLootShootTarget(item.displayName);
    }

    public void RemoveLootShootTarget(string key)
    {
        foreach (KeyValuePair<string, LootShootTarget> pair in lootShootTargets)
        {
            if (pair.Key == key)
            {
                // Returning right after Remove keeps the foreach from advancing over the changed
                // list.
                lootShootTargets.Remove(pair);
                return;
            }
        }
    }

    public void RemoveLootShootTarget(ItemBaseInfo item)
    {
        RemoveLootShootTarget(item.displayName);
    }

    // PRIVATE METHODS

    private string MakeDisplayString(ItemBaseInfo item, int amount)
    {
        // Produces "+5", or "+5 " followed by the localized item name when showItemNames is set.
        string returnString = "+" + amount;
        if (animSettings.showItemNames)
        {
            returnString += " " + item.localizedDisplayName.GetLocalizedString();
        }

        return returnString;
    }
}
