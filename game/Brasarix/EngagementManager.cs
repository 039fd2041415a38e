/*
 * Gathers reward engagements returned by DeltaDNA decision points into an inbox, tracks their seen
 * state, and saves and restores them. CheckMail requests five decision points, and each response
 * arrives separately at HandleEngagementResponse. That handler keeps only responses with a
 * heading, and EngagementList.Add then keeps only engagements whose reward parses and whose id is
 * not already present. Changes are announced through the EngagementsChanged event. ToStorageObject
 * and FromStorageObject round-trip the list through Engagement.EngagementStorageObject, and
 * loading passes through the same Add filter.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Brasarix.DDNA;
using DeltaDNA;
using System.Linq;

namespace Brasarix {
    public class EngagementManager : SingletonBehaviour<EngagementManager> {

        private const bool REWARD_ENGAGEMENTS_ONLY = true;

        [DebugStatus]
        public int NumEngagements {
            [DebugStatus]
            get {
                // The predicate accepts every item, so this is the total number of stored
                // engagements.
                return engagements.Count(delegate (Engagement e) {
                    return true;
                });
            }
        }

        /// <summary>
        /// Rejects engagements without a parsable reward. An engagement with an id is rejected when
        /// another one with the same id is already stored, while engagements without an id are
        /// always added. For example, two responses both carrying engagementID "7" yield one entry,
        /// but two without ids yield two.
        /// </summary>
        class EngagementList {
            List<Engagement> engagements = new List<Engagement>();

            public IEnumerable<Engagement> Engagements {
                get { return engagements; }
            }

            public void Add(Engagement engagement) {
                if (engagement.GetReward() != null) {
                    if (engagement.Id.HasValue()) {
                        var duplicate = engagements.FirstOrDefault(e => e.Id == engagement.Id);
                        if (duplicate == null) {
                            engagements.Add(engagement);
                        }
                    } else {
                        engagements.Add(engagement);
                    }
                }
            }
        }

        private EngagementList engagementList = new EngagementList();

        void Start() {
        }

        void Update() {

        }

        public void RequestEngagement(string decisionPoint) {
            var ev = new DeltaDNA.Engagement(decisionPoint);
            // The request is sent only when AnalyticsManager exists; otherwise it is dropped and
            // no callback ever runs.
            if (AnalyticsManager.Instance() != null) {
                DeltaDNA.DDNA.Instance.RequestEngagement(ev, HandleEngagementResponse);
            }
        }
        /// <summary>
        /// Five independent requests are sent; each response may add at most one engagement and
        /// raises its own event.
        /// </summary>
        public void CheckMail() {
            RequestEngagement(Brasarix.DDNA.DecisionPoint.mailCheck1);
            RequestEngagement(Brasarix.DDNA.DecisionPoint.mailCheck2);
            RequestEngagement(Brasarix.DDNA.DecisionPoint.mailCheck3);
            RequestEngagement(Brasarix.DDNA.DecisionPoint.mailCheck4);
            RequestEngagement(Brasarix.DDNA.DecisionPoint.mailCheck5);
        }

        public void HandleEngagementResponse(Dictionary<string, object> response) {
            if (response != null) {
                var message = new EngagementResponseWrapper(response);
                // Responses with no heading are ignored entirely and raise no event.
                if (message.Heading.HasValue()) {

                    var engagement = new Engagement(response);

                    engagementList.Add(engagement);


                    // The event is raised even when Add rejected the engagement because its reward
                    // is missing or its id is a duplicate.
                    CoreController.Instance().EventManager.LogEvent(BrasarixEvent.EngagementsChanged);
                }
            }
        }

        public Engagement[] GetActiveEngagements() {
            // Dismissed entries are left out, and the rest are sorted ascending by Priority. LINQ
            // OrderBy is stable, so entries with equal priority keep their insertion order.
            return engagements.Where(e => e.State != Engagement.StateEnum.Dismissed).OrderBy(e => e.Priority).ToArray();
        }


        [DebugStatus]
        public bool HasUnseen() {
            return engagements.FirstOrDefault(e => e.State == Engagement.StateEnum.Unseen) != null;
        }

        [DebugFunction]
        public void SetUnseenToSeen() {
            foreach (var e in engagements) {
                switch (e.State) {
                    case (Engagement.StateEnum.Unseen) :
                        e.State = Engagement.StateEnum.Seen;
                        break;
                }
            }
            SendChangeEvent();
        }

        public class EngagementManagerStorageObject {
            public List<Engagement.EngagementStorageObject> messages = new List<Engagement.EngagementStorageObject>();
        }

        static void SendChangeEvent() {
            CoreController.Instance().EventManager.LogEvent(BrasarixEvent.EngagementsChanged);
        }

        public EngagementManagerStorageObject ToStorageObject() {
            var storageObject = new EngagementManagerStorageObject();
            foreach (var engagement in engagements) {
                // Unseen and Seen entries are kept, as are Collected or Dismissed entries that
                // have an id. Because reloading adds those back, a later response with the same id
                // is rejected as a duplicate. Collected or Dismissed entries without an id are
                // dropped.
                if (engagement.Collectable || engagement.Id.HasValue()) {
                    storageObject.messages.Add(engagement.ToStorageObject());
                }
            }
            return storageObject;
        }

        /// <summary>
        /// Exposes the live list, so every LINQ query in this class re-evaluates against the
        /// current contents each time it runs.
        /// </summary>
        IEnumerable<Engagement> engagements {
            get {
                return engagementList.Engagements;
            }
        }

        /// <summary>
        /// Saved entries are added to whatever is already in the list rather than replacing it.
        /// They pass the same Add filter, so entries whose reward no longer parses, or whose id is
        /// already present, are dropped. A null object or a null message list loads nothing.
        /// </summary>
        public void FromStorageObject(EngagementManagerStorageObject storageObject) {
            if (storageObject != null && storageObject.messages != null) {
                foreach (var messageData in storageObject.messages) {
                    engagementList.Add(new Engagement(messageData));
                }
            }
        }

    }
}
