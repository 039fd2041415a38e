/*
 * Registers this object with LootShooterManager under itemName so that loot of that name flies
 * toward it, and unregisters it when the object is destroyed.
 */
using UnityEngine;

public class LootShootTarget : MonoBehaviour
{
    public string itemName;

    private bool registered = false;

    void Awake()
    {
        // A target with no itemName is not registered here; Register can still be called later,
        // once a name is set.
        if (itemName != null)
        {
            Register();
        }
    }

    void OnDestroy()
    {
        // Only a registration that succeeded is removed, so a duplicate-named target never removes
        // the first target's entry; the Instance check skips removal once the manager is already
        // gone.
        if (registered && LootShooterManager.Instance != null)
        {
            LootShooterManager.Instance.RemoveLootShootTarget(itemName);
        }
    }

    public void Register()
    {
        if (LootShooterManager.Instance.RegisterLootShootTarget(itemName, this))
        {
            registered = true;
        }
    }
}
