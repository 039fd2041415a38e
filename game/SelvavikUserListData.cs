/*
 * Loads the SelvavikUserListData asset from a Resources folder on first access to Instance and
 * caches it, exposing its array of user data assets.
 */
using UnityEngine;

internal class SelvavikUserListData : ScriptableObject {
    public SelvavikUserData[] users;

    private static SelvavikUserListData instance;
    

    public static SelvavikUserListData Instance {
        get {
            // Resources.Load returns null when no asset has that name, so Instance stays null and
            // every later access tries the load again.
            if (instance == null) {
                instance = Resources.Load<SelvavikUserListData>("SelvavikUserListData");
            }
            return instance;
        }
    }
}
