/*
 * Defines the data shapes the app moves between its local SQLite store, a JSON service and Prism's
 * event bus. Classes tagged with SQLite.Table (KensaModel, UserInfoModel, KensaResultModel) map to
 * local tables through sqlite-net, while the DTOs use Newtonsoft JsonProperty names to fix the
 * wire keys apart from the C# member names. LoginCompletedEvent publishes a UserInfoModel to
 * subscribers once login finishes. The same field often has a different type on each side: country
 * and nationality are int codes in DTOs but strings in the tables, and dates are strings in DTOs
 * but DateTime in the tables, so any mapping code has to convert between them.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using SQLite;

using Prism;
using Prism.Events;
using Prism.Navigation;

namespace moustique
{
    // 検査テーブル
    [SQLite.Table("KensaModel")]
    public class KensaModel
    {
        // バーコード
        [SQLite.PrimaryKey]
        [SQLite.Column("_id")]
        public string QRcode { get; set; }
        // ユーザID
        public long UserId { get; set; }
        // 年齢
        public int Age { get; set; }
        // 血液型
        public int BloodType { get; set; } // Oa=0,Ab=1,Ba=2,Bb=3,a=4,b=5,O=6
        // 性別
        public int Sex { get; set; } // 男性=0,女性=1
        // 身長
        public double Height { get; set; }
        // 体重
        public double Weight { get; set; }
        // 国
        public string Country { get; set; }
        // 州
        public string State { get; set; }
        // 市
        public string City { get; set; }
        // 食事してから何分経っているか 0 or-1:指定なし　60<値：６０分以上
        public int MinutesAfterMeal { get; set; }
        // 飲酒の有無
        public int IsDrank { get; set; }
        // 喫煙の有無
        public int IsSmoking { get; set; }
        // 服用薬剤
        public string TakingMedicine { get; set; }
        // 検査機関ＩＤ
        public int LaboId { get; set; }
        // 依頼キー
        public string RequestKey { get; set; }
        // 検査種
        public string TestKind { get; set; }
        // 検査者
        public string Tester { get; set; }
        // 検査申請日時
        public DateTime RequestDate { get; set; }
        // 検体到着日時
        public DateTime RecieveDate { get; set; }
        // 検査終了日時
        public DateTime TestEndDate { get; set; }
        // 検査ステータス
        public int TestStatus { get; set; }
        /// <summary>
        /// Stored as an ordinary column of the local table; nothing in these types sets it, and it
        /// has no counterpart in KensaUserDto or KensaTestDto.
        /// </summary>
        public bool IsUnread { get; set; }
    }

    // ログインイベント
    public class LoginCompletedEvent : PubSubEvent<UserInfoModel> { }

    /// <summary>
    /// 共通部のDTO
    /// </summary>
    // 検査ユーザ情報(QRcode)
    public class KensaUserDto
    {

        // QRコード
        [JsonProperty(PropertyName = "qrCode")]
        public string QRcode { get; set; }
        // ユーザーID
        [JsonProperty(PropertyName = "userId")]
        public int UserId { get; set; }
        // 年齢
        [JsonProperty(PropertyName = "age")]
        public int Age { get; set; }
        // 血液型
        [JsonProperty(PropertyName = "bloodType")]
        public int BloodType { get; set; }
        // 性別
        [JsonProperty(PropertyName = "sex")]
        public int Sex { get; set; }
        // 身長
        [JsonProperty(PropertyName = "height")]
        public double Height { get; set; }
        // 体重
        [JsonProperty(PropertyName = "weight")]
        public double Weight { get; set; }
        // 国
        [JsonProperty(PropertyName = "country")]
        public int Country { get; set; }
        // 州
        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }
        // 市
        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }
        // 食事してから何分経っているか 0 or-1:指定なし　60<値：６０分以上
        [JsonProperty(PropertyName = "afterMeals")]
        public int MinutesAfterMeal { get; set; }
        // 飲酒の有無
        [JsonProperty(PropertyName = "drinking")]
        public int IsDrank { get; set; }
        // 喫煙の有無
        [JsonProperty(PropertyName = "smoking")]
        public int IsSmoking { get; set; }
        // 服用薬剤
        [JsonProperty(PropertyName = "dosing")]
        public string TakingMedicine { get; set; }

    }

    // 検査ユーザ名称(QRcode)
    public class KensaUserNameDto
    {
        // QRコード
        [JsonProperty(PropertyName = "qrCode")]
        public string QRcode { get; set; }
        // 国
        [JsonProperty(PropertyName = "country")]
        public int Country { get; set; }
        /// <summary>
        /// Display name for the numeric Country code, filled from the "countryJapanese" key, with
        /// CountryEn below as the English form.
        /// </summary>
        [JsonProperty(PropertyName = "countryJapanese")]
        public string CountryJp { get; set; }
        /// <summary>
        /// Holds the English name matching the same Country code.
        /// </summary>
        [JsonProperty(PropertyName = "countryEnglish")]
        public string CountryEn { get; set; }
        // 州
        [JsonProperty(PropertyName = "state")]
        public int State { get; set; }
        /// <summary>
        /// Text for the numeric State code; here State is an int, while KensaUserDto.State is a
        /// string.
        /// </summary>
        [JsonProperty(PropertyName = "stateContent")]
        public string StateContent { get; set; }
        // 検査種別
        [JsonProperty(PropertyName = "testKind")]
        public int testKind { get; set; }
        /// <summary>
        /// The lowercase member names do not affect JSON, because the JsonProperty name sets the
        /// key; renaming the C# member keeps the wire format.
        /// </summary>
        [JsonProperty(PropertyName = "testKindJapanese")]
        public string testKindJp { get; set; }
        /// <summary>
        /// Holds the English label for the same testKind code.
        /// </summary>
        [JsonProperty(PropertyName = "testKindEnglish")]
        public string testKindEn { get; set; }
        // 検査件数
        [JsonProperty(PropertyName = "testKindNumberOfItem")]
        public int testKindItems { get; set; }
    }

    // 検査テスト情報(QRcode)
    public class KensaTestDto
    {
        // QRコード
        [JsonProperty(PropertyName = "qrCode")]
        public string QRcode { get; set; }
        // 検査種別
        [JsonProperty(PropertyName ="testKind")]
        public int TestKind { get; set; }
        // 検査申請日時
        [JsonProperty(PropertyName ="requestDate")]
        public string RequestDate { get; set; }
        // 検体到着日時
        [JsonProperty(PropertyName ="recieveDate")]
        public string RecieveDate { get; set; }
        // 検査終了日時
        [JsonProperty(PropertyName ="testEndDate")]
        public string TestEndDate { get; set; }
        // 検査ステータス
        [JsonProperty(PropertyName ="testStatus")]
        public int TestStatus { get; set; }
    }

    // 検査結果名称(QRcode)
    public class KensaResultNameDto
    {
        // QRコード
        [JsonProperty(PropertyName = "qrCode")]
        public string QRcode { get; set; }
        // 検査結果ＪＳＨＩＤ
        [JsonProperty(PropertyName = "resultjshid")]
        public int ResultJshId { get; set; }
        // 項目コード
        [JsonProperty(PropertyName = "itemCode")]
        public string ItemCode { get; set; }
        /// <summary>
        /// Japanese label for ItemCode, with ItemCodeEn below as its English counterpart, both sent
        /// alongside the code itself.
        /// </summary>
        [JsonProperty(PropertyName = "itemCodeJapanese")]
        public string ItemCodeJp { get; set; }
        /// <summary>
        /// Holds the English label for the same ItemCode.
        /// </summary>
        [JsonProperty(PropertyName = "itemCodeEnglish")]
        public string ItemCodeEn { get; set; }
    }

    // サインアップデータ
    public class SignUpModel
    {

        /// <summary>
        /// The JsonProperty names in this class are the exact keys the server receives, so they
        /// must change only together with the service.
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "password")]
        public string Password { get; set; }

        /// <summary>
        /// Typed long, matching UserInfoModel.UserId, while UserNameDto and UserBaseDto carry user
        /// ids as strings.
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public long UserId { get; set; }

        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "lastNameKana")]
        public string LastNameKana { get; set; }

        [JsonProperty(PropertyName = "firstNameKana")]
        public string FirstNameKana { get; set; }

        [JsonProperty(PropertyName = "passportNumber")]
        public string PassportNumber { get; set; }

        /// <summary>
        /// Sent as an int code, whereas UserInfoModel.Nationality is stored as a string, so a
        /// mapping must convert it.
        /// </summary>
        [JsonProperty(PropertyName = "nationality")]
        public int Nationality { get; set; }

        [JsonProperty(PropertyName = "phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty(PropertyName = "postalCode")]
        public string PostalCode { get; set; }

        [JsonProperty(PropertyName = "country")]
        public int Country { get; set; }

        [JsonProperty(PropertyName = "state")]
        public string State { get; set; }

        [JsonProperty(PropertyName = "city")]
        public string City { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        /// <summary>
        /// Uses the same 0 to 6 coding as KensaModel.BloodType and UserInfoModel.BloodType.
        /// </summary>
        [JsonProperty(PropertyName = "bloodType")]
        public int BloodType { get; set; } // Oa=0,Ab=1,Ba=2,Bb=3,a=4,b=5,O=6

        /// <summary>
        /// A string on the wire, but a DateTime in UserInfoModel; no format is fixed here, so
        /// parsing depends on what the service sends.
        /// </summary>
        [JsonProperty(PropertyName = "birthday")]
        public string Birthday { get; set; }

        [JsonProperty(PropertyName = "sex")]
        public int Sex { set; get; }

        [JsonProperty(PropertyName = "height")]
        public double Height { set; get; }

        [JsonProperty(PropertyName = "weight")]
        public double Weight { set; get; }

    }

    // ユーザ基本情報
    public class UserInfoDto
    {
        /// <summary>
        /// Typed long here, like UserInfoModel.UserId, unlike the string id in UserNameDto.
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public long UserId { get; set; }
        /// <summary>
        /// The C# member is spelled EMail, but the JSON key is still "email", the same key
        /// SignUpModel uses.
        /// </summary>
        [JsonProperty(PropertyName = "email")]
        public string EMail { set; get; }
        [JsonProperty(PropertyName = "lastName")]
        public string LastName { set; get; }
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { set; get; }
        [JsonProperty(PropertyName = "birthday")]
        public string Birthday { set; get; }
        [JsonProperty(PropertyName = "sex")]
        public int Sex { set; get; }

    }

    // ユーザ名称
    public class UserNameDto
    {
        /// <summary>
        /// Unlike the other user DTOs, the id here is a string, so comparing it with a long UserId
        /// needs a conversion.
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public string UserId { get; set; }
        [JsonProperty(PropertyName = "nationality")]
        public int Nationality { get; set; }
        /// <summary>
        /// The lowercase member name does not matter for JSON, because the key is fixed as
        /// "country".
        /// </summary>
        [JsonProperty(PropertyName = "country")]
        public int country { get; set; }

    }

    // ユーザ情報
    [SQLite.Table("UserInfoModel")]
    public class UserInfoModel
    {
        /// <summary>
        /// sqlite-net stores UserId in the "_id" column as the primary key, so a second row with
        /// the same UserId violates the key.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.Column("_id")]
        public long UserId { get; set; }

        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string LastNameSpel { get; set; }
        public string FirstNameSpel { get; set; }
        public string PassportNumber { get; set; }
        /// <summary>
        /// A string column, though SignUpModel and UserNameDto carry nationality as an int code.
        /// </summary>
        public string Nationality { get; set; }
        public string PhoneNumber { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public int BloodType { get; set; } // Oa=0,Ab=1,Ba=2,Bb=3,a=4,b=5,O=6
        /// <summary>
        /// A DateTime column, though the DTOs exchange the birthday as a string.
        /// </summary>
        public DateTime Birthday { get; set; }

        public int Sex { get; set; }
        public double Height { set; get; }
        public double Weight { get; set; }

        // 最終ログインか否かのフラグ
        public bool IsCurrent { get; set; }
    }

    // 各種同期情報
    public class SyncDataDto
    {
        /// <summary>
        /// These are public fields rather than properties; Newtonsoft still binds them by the
        /// JsonProperty keys, and a key missing from the response leaves its field null.
        /// </summary>
        [JsonProperty(PropertyName = "result")]
        public ResponseResultDto response;
        [JsonProperty(PropertyName = "user")]
        public UserInfoDto usersInfo;
        /// <summary>
        /// The "kensa" array holds test headers and "kensaResult" holds their result rows, linked
        /// only by each item's QR code value.
        /// </summary>
        [JsonProperty(PropertyName = "kensa")]
        public List<KensaTestDto> kensaTestInfo;
        /// <summary>
        /// Holds the result rows from the "kensaResult" array; each row joins to its test header by
        /// its QRCode value.
        /// </summary>
        [JsonProperty(PropertyName = "kensaResult")]
        public List<KensaResultDto> kensaResultsInfo;
    }


    // ユーザアクション用
    public class UserBaseDto
    {
        /// <summary>
        /// Both ids are plain string fields, serialized under "userId" and "accountId".
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public string userId;
        [JsonProperty(PropertyName = "accountId")]
        public string accountId;
    }

    /// <summary>
    /// Nests a LoginInfoDto under "loginInfo", so the JSON for this type is a two-level object.
    /// </summary>
    public class AccountInfoDto
    {
        [JsonProperty(PropertyName = "accountId")]
        public string accountId;
        [JsonProperty(PropertyName = "loginInfo")]
        public LoginInfoDto loginInfo;
        [JsonProperty(PropertyName = "email")]
        public string emailStr;
        [JsonProperty(PropertyName = "kind1")]
        public int kind1;
        [JsonProperty(PropertyName = "kind2")]
        public int kind2;

    }


    /// <summary>
    /// The provider id and key form the pair serialized inside AccountInfoDto's "loginInfo" object.
    /// </summary>
    public class LoginInfoDto
    {
        [JsonProperty(PropertyName = "providerID")]
        public string providerID;
        [JsonProperty(PropertyName = "providerKey")]
        public string providerKey;

    }

    // 検査結果情報
    public class KensaResultDto
    {
        /// <summary>
        /// Carries only a subset of KensaResultModel's columns, namely QR code, item code, value,
        /// the two limits and the unit.
        /// </summary>
        [JsonProperty(PropertyName = "qrCode")]
        public string QRCode { set; get; }
        [JsonProperty(PropertyName = "itemCode")]
        public string ItemCode { set; get; }
        [JsonProperty(PropertyName = "resultValue")]
        public double ResultValue { set; get; }
        /// <summary>
        /// Note the reversed naming: the JSON key is "standardLow" while the member is LowStandard,
        /// and likewise for the high limit.
        /// </summary>
        [JsonProperty(PropertyName = "standardLow")]
        public double LowStandard { set; get; }
        [JsonProperty(PropertyName = "standardHigh")]
        public double HighStandard { set; get; }
        [JsonProperty(PropertyName = "unit")]
        public string Unit { set; get; }
    }

    // 検査結果
    [SQLite.Table("KensaResultModel")]
    public class KensaResultModel
    {
        /// <summary>
        /// With AutoIncrement, a row inserted with Id 0 gets the next id from SQLite, so callers
        /// need not pick ids.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        [SQLite.Column("_id")]
        public int Id { get; set; } //1検査情報に対して複数の検査結果情報を扱うので
        public int ResultId { get; set; }   //Resultのjsh結果IDのこと
        /// <summary>
        /// Matches KensaModel's "_id" by value only; no foreign key or index is declared, so
        /// lookups by QR code scan the table.
        /// </summary>
        public string QRcode { get; set; }
        public string ItemCode { get; set; }
        public double ResultValue { get; set; }
        /// <summary>
        /// These columns from ResultForm through ReagentLot2 have no member in KensaResultDto, so
        /// they stay at their defaults when rows are built from that DTO alone.
        /// </summary>
        public string ResultForm { get; set; }
        public string CommentCode1 { get; set; }
        public string CommentCode2 { get; set; }
        public int DilutionFactor { get; set; }
        public string Instrument { get; set; }
        public string Reagent1 { get; set; }
        public string ReagentLot1 { get; set; }
        public string Reagent2 { get; set; }
        public string ReagentLot2 { get; set; }
        /// <summary>
        /// Filled from KensaResultDto's "standardLow" and "standardHigh" keys through that DTO's
        /// LowStandard and HighStandard.
        /// </summary>
        public double LowStandard { get; set; }
        public double HighStandard { get; set; }
        public string Unit { get; set; }
        /// <summary>
        /// sqlite-net stores this bool as an integer column, so queries test it as 0 or 1.
        /// </summary>
        public bool IsEnable { get; set; } //検査していない項目の結果取得をしないように・・・
    }

}
