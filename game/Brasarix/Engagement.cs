/*
 * Holds one reward message from an engagement response: its heading, text, reward string, id,
 * priority and state. All of these live in a single storage struct, so the object can be saved and
 * rebuilt. It is built either from a response dictionary, read through EngagementResponseWrapper,
 * or from a saved struct, and ToStorageObject hands the struct back for saving. The reward string
 * is parsed as "name:amount" into a CurrencyCost, and CollectReward adds that amount to storage
 * and marks the engagement Collected.
 */
using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

namespace Brasarix {
    public class Engagement  {


        /// <summary>
        /// A value type, so ToStorageObject returns a copy and changing that copy does not affect
        /// this engagement.
        /// </summary>
        public struct EngagementStorageObject {
            public int priority;
            public StateEnum state;
            public string heading;
            public string message;
            public string rewardName;
            public string id;
        }

        public int Priority {
            get { return storageObject.priority; }
        }

        public string Heading {
            get { return storageObject.heading; }
        }

        public string Message {
            get { return storageObject.message; }
        }

        public string Id {
            get { return storageObject.id; }
        }

        /// <summary>
        /// True only for Unseen or Seen, so Collected and Dismissed engagements are never
        /// collectable.
        /// </summary>
        public bool Collectable {
            get { return State == StateEnum.Unseen || State == StateEnum.Seen; }
        }

        private EngagementStorageObject storageObject;

        /// <summary>
        /// Priority and state are not read from the response, so they keep the struct defaults of 0
        /// and Unseen, the first enum member.
        /// </summary>
        public Engagement(Dictionary<string, object> response) {
            var ew = new EngagementResponseWrapper(response);

            storageObject.heading = ew.Heading;
            storageObject.message = ew.Message;
            storageObject.rewardName = ew.RewardString;
            storageObject.id = ew.Id;
        }

        public Engagement(EngagementStorageObject storageObject) {
            this.storageObject = storageObject;
        }

        public  enum StateEnum {
            Unseen, Seen, Collected, Dismissed
        }
        public StateEnum State {
            get {
                return storageObject.state;
            }
            set {
                storageObject.state = value;
            }
        }

        /// <summary>
        /// The name is the text before the first colon and the amount is the text after it; any
        /// further parts are ignored. For example, "gold:50" gives item "gold" with amount 50, and
        /// "gold:50:x" also gives 50. "gold" alone, "gold:x" or a null string returns null.
        /// </summary>
        public CurrencyCost GetReward() {
            var rewardString = storageObject.rewardName;
            if (rewardString != null) {
                var components = rewardString.Split(':');
                int amount;
                if (components.Length > 1 && int.TryParse(components[1], out amount)) {
                    var item = StorageRuntimeManager.Instance().GetItemBaseInfoRelaxed(components[0]);
                    return new CurrencyCost(item, amount);
                }
            }
            return null;
        }

      public void CollectReward() {
            var reward = GetReward();
            if (reward != null) {
                StorageRuntimeManager.Instance().AddItemCount(reward.item, reward.amount);
                // The state changes only when the reward string parses; otherwise nothing is added
                // and the state stays as it was.
                storageObject.state = StateEnum.Collected;
            }
        }

        public override string ToString() {
            // Starting with an empty string makes the + a string concatenation, so the state
            // prints by its enum name.
            return "" + State + " - " + Heading;
        }

        public EngagementStorageObject ToStorageObject() {
            return storageObject;
        }
    }
}
