/*
 * Maps a JSON payload whose "pushInfo" array holds push notification records into typed objects,
 * matched by Newtonsoft.Json property names.
 */
using Newtonsoft.Json;

namespace moustique
{
    public class PushInfoDto
    {
        [JsonProperty("pushInfo")]
        public PushInfoListItem[] PushInfo { get; set; }
    }

    public class PushInfoListItem
    {
        [JsonProperty("pushInfoNo")]
        public int PushInfoNo { get; set; }

        [JsonProperty("pushInfoDeviceKind")]
        public int PushInfoDeviceKind { get; set; }

        [JsonProperty("pushInfoAppNo")]
        public int PushInfoAppNo { get; set; }

        [JsonProperty("pushInfoUserId")]
        public int PushInfoUserId { get; set; }

        [JsonProperty("pushInfoTitle")]
        public string PushInfoTitle { get; set; }

        [JsonProperty("pushInfoText")]
        public string PushInfoText { get; set; }

        /// <summary>
        /// Kept as the raw JSON string; nothing here parses it into a date.
        /// </summary>
        [JsonProperty("pushInfoDate")]
        public string PushInfoDate { get; set; }
    }
}
