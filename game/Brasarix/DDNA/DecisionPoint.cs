using UnityEngine;
using DeltaDNA;

namespace Brasarix.DDNA 
{
    //Decision Points are unique points in your game where the player gets an opportunity to interact with your game. Examples of Decision Points are game level starts, virtual currency purchase opportunities, and ad placements.
    //https://docs.deltadna.com/making-the-sdk-calls/decision-points/
    public static class DecisionPoint
    {
        /// <summary>
        /// Decision point names sent to deltaDNA; each string must match a decision point name set
        /// up in the deltaDNA project.
        /// </summary>
        public static string gameplayEntered = "gameplayEntered";
        public static string mailCheck1 = "mailCheck1";
        public static string mailCheck2 = "mailCheck2";
        public static string mailCheck3 = "mailCheck3";
        public static string mailCheck4 = "mailCheck4";
        public static string mailCheck5 = "mailCheck5";
    }
}
