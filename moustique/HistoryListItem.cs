/*
 * Plain property bag for one row in a list of test results; it has no logic, so every value,
 * including display choices such as arrow visibility, background color and the normal-status
 * banner text, must be filled in by whoever builds the list. StatusCode and CountNo are raw
 * integers whose meaning this class does not define.
 */
namespace moustique
{
    public class HistoryListItem
    {
        //検査結果の絵文字
        public string KensaResultImgPath { get; set; }

        //指定ページ名
        public string PageName { get; set; }

        //WebAPIから渡された検査結果が最新か
        public bool IsLatest { get; set; }

        //検査日時
        public string DateText { get; set; }

        //検査種別(病名等が入る)
        public string KensaKindText { get; set; }

        //検査回数
        public int CountNo { get; set; }

        //「複数回のいづれも平常値です」表記有無
        public bool StatusLabel { get; set; }

        //「複数回のいづれも平常値です」表記時のテキスト
        public string StatusText { get; set; }

        //検査ステータス
        public int StatusCode { get; set; }

        //検査結果一覧の次へ矢印表記の有無
        public bool IsVisibleArrow { get; set; }

        //検査結果一覧の背景色
        public string BackgroundColor { get; set; }

        //検査結果リストの分類色用カテゴリー
        public string Category { get; set; }
    }
}
