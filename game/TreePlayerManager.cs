using UnityEngine;
using System.Collections.Generic;
using LitJson;

//This manager is to get a list to show a selection of the players in your gamesparks
//It will give you a next player

public class TreePlayerManager : ScopedSingleton<TreePlayerManager> , IScopedSingleton {
    public class PlayerIDandLoc
    {
        public string userID;
        public string loc;
    }

    /// <summary>
    /// Number of active players requested per refresh.
    /// </summary>
    const int PLAYER_AMOUNT = 10;

    List<PlayerIDandLoc> activePlayerIDs;

	public TreePlayerManager()
    {
        activePlayerIDs = new List<PlayerIDandLoc>();
	}

    public void OnDestroy() {
        Destroy();
    }

    public void ResetList()
    {
        if(CoreController.Instance().baasAvailable)
        {
            BaaSManager.Instance().GetListOfActivePlayers(PLAYER_AMOUNT).Then(delegate(JsonData playersData)
            {
                // Expects a "playersInfo" array in the response; each entry maps to userID and
                // loc.
                PlayerIDandLoc[] players = LitJson.JsonMapper.ToObject<PlayerIDandLoc[]>(playersData["playersInfo"].ToJson());

                // An empty result keeps the old list so there is still someone to return.
                if (players.Length > 0)
                {
                    activePlayerIDs.Clear();
                }

                for (int i = 0; i < players.Length; i++)
                {
                    activePlayerIDs.Add(players[i]);
                }
            });
        }
    }

    /// <summary>
    /// Consumes players from the front of the list, skipping the current user; returns null once
    /// the list is empty.
    /// </summary>
    public PlayerIDandLoc GetPlayerInfo()
    {
        if(activePlayerIDs.Count > 0)
        {
            PlayerIDandLoc playerInfo = activePlayerIDs[0];
            activePlayerIDs.RemoveAt(0);

            if (BaaSManager.Instance().UserId == playerInfo.userID)
            {
                //recursive if player finds them self should get the following user
                return GetPlayerInfo();
            }

            return playerInfo;
        }

        return null;
    }
}
