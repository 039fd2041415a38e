using UnityEngine;

public class BuyButton : MonoBehaviour
{
    void Start()
    {
    }

	// Update is called once per frame
    void Update()
    {
    
    }

    /// <summary>
    /// The amount passes straight to the purchase manager with no checks here.
    /// </summary>
    public void Buy(int howManyBeebons)
    {
        IAPManager.Instance().BuyBeebons(howManyBeebons);
    }
}
