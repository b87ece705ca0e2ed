/*
 * Two shapes of one token: a SQLite table row keyed by column "_id", and a JSON object read from
 * keys "token" and "result".
 */
using Newtonsoft.Json;
using SQLite;

namespace moustique
{
    [Table("ResponceTokenModel")]
    public class ResponceTokenModel
    {
        public ResponceTokenModel()
        {
        }

        [PrimaryKey,Column("_id")]
        public int Id { get; set; }

        public string AccessToken { get; set; }
        public string Account { get; set; }
        public string Qualification { get; set; }
    }

    public class ResponceTokenDto
    {
        [JsonProperty("token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// A public field rather than a property; JsonProperty still maps it.
        /// </summary>
        [JsonProperty("result")]
        public ResponseResultDto _result;
    }
}
