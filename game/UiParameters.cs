/*
 * Holds inspector-editable UI settings: stardust timing values with defaults, and the currency
 * item infos for stardust, XP and premium currency.
 */
using UnityEngine;
public class UiParameters : MonoBehaviour 
{
    [System.Serializable]
    public class StardustParam
    {
        public float startSpeed = 1.0f;
        public float acceleration = 2.0f;
        public float holdTime = 3.0f;
        public float frequency = 0.5f;
    }

    public StardustParam stardustParam;
    public CurrencyItemInfo stardustItemInfo;
    public CurrencyItemInfo xpItemInfo;
    public CurrencyItemInfo premiumCurrencyItemInfo;
}
