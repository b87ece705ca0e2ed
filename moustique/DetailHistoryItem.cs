/*
 * Plain data holder for one history row: result kind, value, unit, date, code and background
 * color, all settable strings except the enum.
 */
namespace moustique
{
    public class DetailHistoryItem
    {
        public DetailHistoryItem()
        {
        }

        public CommonDef.KensaResultType KensaKindType { get; set; }

        public string ResultValue { get; set; }

        public string Unit { get; set; }

        public string KensaDate { get; set; }

        public string QRCode { get; set; }

        public string BackgroundColor { get; set; }
    }
}
