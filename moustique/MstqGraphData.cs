using System;

namespace moustique
{
    /// <summary>
    /// Holds one measured point of a test item for the result chart: the item name, value, unit,
    /// measurement date, QR code text, and its grade.
    /// </summary>
    public class MstqGraphData
    {
        public MstqGraphData()
        {
        }

        /// <summary>
        /// 検査項目名
        /// </summary>
        /// <value>The name of the test item.</value>
        public string TestItemName
        {
            get;
            set;
        }

        /// <summary>
        /// 検査項目値
        /// </summary>
        /// <value>The test item value.</value>
        public double TestItemValue
        {
            get;
            set;
        }

        /// <summary>
        /// 検査項目 単位
        /// </summary>
        /// <value>The test item unit.</value>
        public string TestItemUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 検査項目 測定日
        /// </summary>
        /// <value>The test date.</value>
        public DateTime TestDate
        {
            get;
            set;
        }

        /// <summary>
        /// 検査項目 QRコード
        /// </summary>
        /// <value>The qr code.</value>
        public string QRCode
        {
            get;
            set;
        }

        /// <summary>
        /// The grade of this measurement. It is the same enum that EnumToColorConverter turns into
        /// a colour.
        /// </summary>
        public CommonDef.KensaResultType KensaKindType
        {
            get;
            set;
        }
    }
}
