/*
 * A read-only typed view over an engagement response dictionary. Heading and Message come from
 * top-level keys, while RewardString and Id are read from the nested "parameters" dictionary.
 * Accessors return null instead of throwing when a key is missing or its value has another type.
 */
using System.Collections.Generic;

namespace Brasarix {
    public class EngagementResponseWrapper {
        public const string heading = "heading";
        public const string message= "message";
        public const string parameters = "parameters";
        public const string rewardName = "rewardName";
        public const string id = "engagementID";
        public const string expiryUTC = "expiryUTC";


        Dictionary<string, object> response;

        public EngagementResponseWrapper(Dictionary<string, object> response) {
            this.response = response;
        }

        public string Heading {
            get { return GetValue<string>(heading); }
        }

        T GetValue<T>(string key) where T : class {
            return GetValue<T>(response, key);
        }

        static T GetValue<T>(Dictionary<string, object> dict, string key) where T : class {
            // The "as" cast yields null on a type mismatch; for example, a number stored under
            // "heading" reads as a null Heading.
            return dict != null && dict.ContainsKey(key) ? dict[key] as T : null;
        }

        public string Message {
            get { return GetValue<string>(message); }
        }

        public Dictionary<string, object> Parameters {
            get { return GetValue<Dictionary<string, object>>(parameters); }
        }

        public string RewardString {
            get {
                // Null when the response has no parameters dictionary.
                return GetValue<string>(Parameters, rewardName);
            }
        }

        /// <summary>
        /// Unlike the other accessors, this converts the value with ToString, so a numeric
        /// engagementID is returned as its string form.
        /// </summary>
        public string  Id {
            get {
                if (Parameters != null && Parameters.ContainsKey(id)) {
                    return Parameters[id].ToString();
                }
                return null;
            }
        }
    }
}
