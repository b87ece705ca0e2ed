/*
 * Carries one test request as a flat set of properties for Newtonsoft.Json. Each JsonProperty
 * attribute fixes the JSON key, so renaming a C# property leaves the wire format unchanged, while
 * editing an attribute string changes it. Several keys differ from their property names, such as
 * afterMeals for MinutesAfterMeal and dosing for TakingMedicine.
 */
using Newtonsoft.Json;
using System;

namespace moustique
{
    /// <summary>
    /// 検査依頼実測値Model
    /// </summary>
    public class RequestKensaModel
    {
        /// <summary>
        /// The public parameterless constructor lets Newtonsoft.Json create the object and then set
        /// the properties one by one.
        /// </summary>
        public RequestKensaModel() { }

        [JsonProperty("qrCode")]
        public string QRcode { get; set; }

        /// <summary>
        /// ユーザーID
        /// </summary>
        [JsonProperty("userId")]
        public Int64 UserId { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("laboId")]
        public Int32 LaboId { get; set; }

        /// <summary>
        /// キー
        /// </summary>
        [JsonProperty("requestKey")]
        public string RequestKey { get; set; }

        [JsonProperty("testKind")]
        public Int32 TestKind { get; set; }

        /// <summary>
        /// The numeric properties are non-nullable. A key absent from the JSON leaves the property
        /// at 0 rather than null.
        /// </summary>
        [JsonProperty("age")]
        public Int32 Age { get; set; }

        [JsonProperty("bloodType")]
        public Int32 BloodType { get; set; }

        [JsonProperty("sex")]
        public Int32 Sex { get; set; }

        [JsonProperty("height")]
        public double Height { get; set; }

        [JsonProperty("weight")]
        public double Weight { get; set; }

        [JsonProperty("country")]
        public Int32 Country { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("afterMeals")]
        public Int32 MinutesAfterMeal { get; set; }

        /// <summary>
        /// Drinking and smoking travel as Int32 values, not booleans.
        /// </summary>
        [JsonProperty("drinking")]
        public Int32 IsDrank { get; set; }

        [JsonProperty("smoking")]
        public Int32 IsSmoking { get; set; }

        [JsonProperty("dosing")]
        public string TakingMedicine { get; set; }

        [JsonProperty("tester")]
        public string Tester { get; set; }

        /// <summary>
        /// The dates are non-nullable DateTime. A key missing on deserialization leaves
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty("requestDate")]
        public DateTime RequestDate { get; set; }

        /// <summary>
        /// The JSON key is receiveDate while the property is RecieveDate. C# code must use the
        /// property spelling, and the JSON must use the key.
        /// </summary>
        [JsonProperty("receiveDate")]
        public DateTime RecieveDate { get; set; }

        [JsonProperty("testEndDate")]
        public DateTime TestEndDate { get; set; }

        [JsonProperty("testStatus")]
        public Int32 TestStatus { get; set; }
    }
}
