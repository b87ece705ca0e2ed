using Newtonsoft.Json;

namespace moustique
{
    /// <summary>
    /// The "result" part of a server response; code 0 is success.
    /// </summary>
    public class ResponseResultDto
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
