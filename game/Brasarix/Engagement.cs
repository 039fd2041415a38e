using System.Collections.Generic;
using DeltaDNA;
using UnityEngine;

namespace Brasarix {
    /// <summary>
    /// One inbox message, with all its data held in a copyable struct so it can be saved and
    /// restored as is.
    /// </summary>
    public class Engagement  {


        /// <summary>
        /// Serialized to disk inside the user info object, so renaming fields changes the stored
        /// format.
        /// </summary>
        public struct EngagementNorrozo {
            public int priority;
            public StateEnum state;
            public string heading;
            public string message;
            public string rewardName;
            public string id;
        }

        public int Priority {
            get { return norrozo.priority; }
        }

        public string Heading {
            get { return norrozo.heading; }
        }

        public string Message {
            get { return norrozo.message; }
        }

        public string Id {
            get { return norrozo.id; }
        }

        public bool Collectable {
            get { return State == StateEnum.Unseen || State == StateEnum.Seen; }
        }

        private EngagementNorrozo norrozo;

        /// <summary>
        /// State is left at its default, Unseen, and priority at zero for messages built from a
        /// live response.
        /// </summary>
        public Engagement(Dictionary<string, object> response) {
            var ew = new EngagementResponseWrapper(response);

            norrozo.heading = ew.Heading;
            norrozo.message = ew.Message;
            norrozo.rewardName = ew.RewardString;
            norrozo.id = ew.Id;
        }

        public Engagement(EngagementNorrozo norrozo) {
            this.norrozo = norrozo;
        }

        public  enum StateEnum {
            Unseen, Seen, Collected, Dismissed
        }
        public StateEnum State {
            get {
                return norrozo.state;
            }
            set {
                norrozo.state = value;
            }
        }

        /// <summary>
        /// Expects "itemName:amount"; extra colon-separated parts are ignored, and a missing or
        /// non-integer amount yields null.
        /// </summary>
        public CurrencyCost GetReward() {
            var rewardString = norrozo.rewardName;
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
                // State only changes when a reward was actually granted.
                norrozo.state = StateEnum.Collected;
            }
        }

        public override string ToString() {
            return "" + State + " - " + Heading;
        }

        public EngagementNorrozo ToNorrozo() {
            return norrozo;
        }
    }
}
