/*
 * Static helpers that show error dialogs for server, store and rewarded-video failures. Each
 * helper pairs one of three fixed titles with a fixed message. Every helper funnels into
 * SystemErrorMenu, which forwards an optional exit callback to GenericMenuHandler.ShowErrorMenu
 * with both trailing flags false.
 */
using System;
using UnityEngine;

public class DialogFactory
{
	private  static string ServerError = "Server Error";
	private  static string StoreError  = "Store Error";
	private  static string VideoError  = "Could Not Play Advert";

	//AUTHENTICATION 

	public static void ShowAuthenicationFailureDialog()
	{
		SystemErrorMenu(ServerError, "Please ensure your internet connection is working and reload the game.");
	}

	//RETRY 

	public static void ShowRetryFailureDialog( Action exitButtonFn = null)
	{
		SystemErrorMenu(ServerError, "We are haing trouble connecting to your world. Please check your internet connection.", exitButtonFn);
	}

	//SERVICE 

	public static void ShowServiceFailureDialog()
	{
		SystemErrorMenu(ServerError, "Please ensure your internet connection is working and reload the game to ensure no save data is lost.");
	}

	// STORE

	public static void ShowPurchasingInitialisationFailureDialog()
	{
		SystemErrorMenu(StoreError, "Purchase failed. Cannot connect to the Store. Please try again later.");
	}

	public static void ShowPurchasingFailureDialog()
	{
		SystemErrorMenu(StoreError, "Purchase failed. Cannot connect to the Store. Please try again later.");
	}

	// REWARDED VIDEO

	public static void ShowRewardedVideoFailureDialog()
	{
		SystemErrorMenu(VideoError, "Please ensure your internet connection is working and try again.");
	}

	public static void SystemErrorMenu(string title,     string body, Action exitButtonFn = null)
	{
		GenericMenuHandler.ShowErrorMenu (title, body, exitButtonFn, false, false);
	}

}
