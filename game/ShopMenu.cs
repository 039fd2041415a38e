/*
 * Holds two static shop flags, both false at start.
 */
using UnityEngine;

public class ShopMenu : MonoBehaviour 
{
	public static bool everythingFree = false;
	public static bool liftRequirements = false;
}
