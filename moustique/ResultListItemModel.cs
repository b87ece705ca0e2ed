namespace moustique
{
    /// <summary>
    /// 結果表示画面のモデル
    /// </summary>
    public class ResultListItem
    {
        public ResultListItem()
        {

        }
        /// <summary>
        /// 検査種別画面表示用RedirectionArrowUI判別用
        /// </summary>
        public MstqHealthCheckResultContents.KensaKindType KensaKindType { get; set; }
        /// <summary>
        /// 検査種別画面表示用RedirectionArrowUI報告者用
        /// </summary>
        public CommonDef.KensaResultType KensaKindTypePath { get; set; }
        /// <summary>
        /// 検査項目名
        /// </summary>
        public string KensaItemName { get; set; }
        /// <summary>
        /// 検査値
        /// </summary>
        public string KensaResultValue { get; set; }
        /// <summary>
        /// 検査値単位
        /// </summary>
        public string KensaItemUnit { get; set; }
        /// <summary>
        /// 検査項目説明
        /// </summary>
        public string KensaItemDescription { get; set; }
        /// <summary>
        /// サーバ接続用変数
        /// API仕様書パラメータ属性は、"Column"だったが該当項目なかった為に作成、用途は、検査日から遡って、BMIを求める為に使用する
        /// </summary>
        public string Weight { get; set; }
        /// <summary>
        /// サーバ接続用変数
        /// </summary>
        public KensaInfoData KensaInfo { get; set; }
        /// <summary>
        /// サーバ接続用変数
        /// </summary>
        public int Percentage { get; set; }
        /// <summary>
        /// サーバ接続用変数　基準値演算用
        /// </summary>
        public double LowStandard { get; set; }
        /// <summary>
        /// サーバ接続用変数　基準値演算用
        /// </summary>
        public double HighStandard { get; set; }
        /// <summary>
        /// 検査値境界用
        /// </summary>
        public string LowStandardStr { get; set; }
        /// <summary>
        /// 検査値境界用
        /// </summary>
        public string HighStandardStr { get; set; }
        /// <summary>
        /// 検査項目ごとの検査結果ページ判別用
        /// </summary>
        public CommonDef.KensaResultType KensaKindTypePathHbA1c { get; set; }
        /// <summary>
        /// サーバ接続用変数
        /// </summary>
        public bool IsCrossCheck { get; set; } = false;
    }
    /// <summary>
    /// 未反映表示画面のモデル
    /// </summary>
    public class KensaInfoData
    {
        /// <summary>
        /// Test kind and sex values sent to the server for results that are not yet shown.
        /// </summary>
        public KensaInfoData()
        {

        }
        /// <summary>
        /// 検査種別　サーバ接続用
        /// </summary>
        public MstqHealthCheckResultContents.KensaKindType KensaType { get; set; }
        /// <summary>
        /// 性別サーバ接続用
        /// </summary>
        public int Sex { get; set; }
    }
}
