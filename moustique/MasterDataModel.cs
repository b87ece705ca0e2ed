/*
 * Defines the shapes that Newtonsoft.Json fills when master data arrives as JSON: one top-level
 * object holding five lists, and one record type for each list. Each JsonProperty attribute binds
 * a JSON key to a member, so under default serializer settings a key missing from the payload
 * leaves that member at its default (a null list, 0 or a null string) instead of raising an error.
 * Four record types inherit the japanese/english name pair from BaseDataDto. StateDataDto does
 * not, so a state carries only Content as its text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace moustique
{
    /// <summary>
    /// マスターデータ管理サーバー照合部
    /// </summary>
    public class MasterDataDto
    {
        /// <summary>
        /// These lists are public fields, not properties, and the attribute is what lets
        /// Newtonsoft.Json fill them. The JSON keys mix naming styles (countryItems, state,
        /// testitem), so each key must match the server's key exactly.
        /// </summary>
        [JsonProperty("countryItems")]
        public List<CountryDataDto> _countryData;

        [JsonProperty("state")]
        public List<StateDataDto> _stateData;

        [JsonProperty("testitem")]
        public List<TestItemDto> _testItemData;

        [JsonProperty("testkind")]
        public List<TestKindDto> _testKindData;

        [JsonProperty("testGroupKindItems")]
        public List<TestKindItemDto> _testKindItemData;
    }

    /// <summary>
    /// 基本データ
    /// </summary>
    public class BaseDataDto
    {
        [JsonProperty("japanese")]
        public string JpString { get; set; }

        [JsonProperty("english")]
        public string EnString { get; set; }
    }

    /// <summary>
    /// 国コードデータ
    /// </summary>
    public class CountryDataDto : BaseDataDto
    {
        [JsonProperty("countryCode")]
        public int CountryCode { get; set; }

        [JsonProperty("alpha2")]
        public string Alpha2 { get; set; }
    }

    /// <summary>
    /// 状態データ
    /// </summary>
    public class StateDataDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("content")]
        public string Content { get; set; }

        [JsonProperty("priority")]
        public int Priority { get; set; }

        /// <summary>
        /// Valid arrives as a string, not a bool, so any check on it has to compare text.
        /// </summary>
        [JsonProperty("valid")]
        public string Valid { get; set; }
    }

    /// <summary>
    /// 検査種別データ
    /// </summary>
    public class TestKindDto : BaseDataDto
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("numberOfItem")]
        public int NumberOfItem { get; set; }
    }

    /// <summary>
    /// 検査項目データ
    /// </summary>
    public class TestItemDto : BaseDataDto
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// LoadTime is a 64-bit integer, so large numeric values fit without overflow; its unit is
        /// not fixed by this class.
        /// </summary>
        [JsonProperty("loadTime")]
        public long LoadTime { get; set; }

        [JsonProperty("sortNumber")]
        public int SortNumber { get; set; }
    }

    /// <summary>
    /// 検査種別項目データ
    /// </summary>
    public class TestKindItemDto : BaseDataDto
    {
        /// <summary>
        /// Each row holds a kind and one of its items together: the kind's id and names plus the
        /// item's id and names. The item id is a string, while the kind id is an int.
        /// </summary>
        [JsonProperty("group")]
        public int Group { get; set; }

        [JsonProperty("numberOfKind")]
        public int NumberOfKind { get; set; }

        [JsonProperty("testKindId")]
        public int TestKindId { get; set; }

        [JsonProperty("testKindJapanese")]
        public string TestKindJapanese { get; set; }

        [JsonProperty("testKindEnglish")]
        public string TestKindEnglish { get; set; }

        [JsonProperty("numberOfItem")]
        public int NumberOfItem { get; set; }

        [JsonProperty("testItemId")]
        public string TestItemId { get; set; }

        [JsonProperty("testItemJapanese")]
        public string TestItemJapanese { get; set; }

        [JsonProperty("testItemEnglish")]
        public string TestItemEnglish { get; set; }
    }
}
