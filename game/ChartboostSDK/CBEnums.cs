using UnityEngine;

namespace ChartboostSDK{
	/// <summary>
	/// Values run 0 to 3 in declaration order. Inserting or reordering members changes the numbers
	/// behind existing names.
	/// </summary>
	public enum CBClickError{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		/// <summary>
		/// As the last member, Internal is 3; members appended after it leave earlier values
		/// unchanged.
		/// </summary>
		Internal
	}

	/// <summary>
	/// The explicit 1 makes CURRENT_AREA 2 through OTHER_NONSEQUENTIAL 5. Zero has no name, so
	/// default(CBLevelType) matches no member.
	/// </summary>
	public enum CBLevelType{
		/// <summary>
		///The highest level a user has reached so far. Used by strategy, RPG, puzzle games, etc.
		/// </summary>
		HIGHEST_LEVEL_REACHED = 1,

		/// <summary>
		///The user's current area. Examples include world, map, region, area, stage, zone, etc.
		/// </summary>
		CURRENT_AREA,

		/// <summary>
		///The numeric level value of a character or other agent in the current game context.
		/// <note>Interval playback intervals for this type are only valid if its value is an integer, i.e. different values correspond to different levels.</note>
		/// </summary>
		CHARACTER_LEVEL,

		/// <summary>
		///Variable level types that are sequential in nature. Both numeric and non-numeric sequences are supported.
		///See CBLevelType.OTHER_NONSEQUENTIAL for types that are non-sequential.
		/// </summary>
		OTHER_SEQUENTIAL,

		/// <summary>
		/// Variable level types that are not sequential in nature.
		/// See CBLevelType.OTHER_SEQUENTIAL for types that are ordered and sequential.
		/// </summary>
		OTHER_NONSEQUENTIAL,
	}

	/// <summary>
	/// The set of behaviors you may request from the SDK for status bar handling on Android.
	/// The proper behavior for your situation is dependent on your app's use of this status bar area and navigation buttons.
	///</summary>
	public enum CBStatusBarBehavior {
		/// <summary>
		/// Informs the SDK to completely ignore status bar and navigation button handling.
		/// No restoration is attempted.
		/// This should only be used if you handle the entire lifecycle and state of all fullscreen overlays and the resulting app state without assistance.
		/// </summary>
		Ignore  = 0,

		/// <summary>
		/// Respect and affect only the navigation bar when controlling fullscreen overlays and the resulting app state.
		/// Does not attempt to control the status bar on Android 4.0+.
		/// This option may be useful for apps that use the status bar area and wish the SDK to handle the "chrome".
		/// </summary>
		RespectButtons,

		/// <summary>
		/// Respect and manage both the status and navigation bars when controlling fullscreen overlays and the resulting app state. This includes:
		/// 1. Hide when controlling fullscreen overlays.
		/// 2. Restore to previous state before showing fullscreen overlays.
		/// 3. Hide after a user touch, per Android 4.4 immersive mode guidelines.
		/// 4. Hide after resuming, restoring focus, or leaving to SDK presented dialogs.
		/// 
		/// This option should be used if you have not changed the hidden state of these bars.
		/// Most apps, including ours, will use this option.
		/// Also use this option if you are compatibility updating Android 4.4 games for backwards compatibility and do not know what to react to or wish to update later.
		/// </summary>
		Respect,
	};
}
