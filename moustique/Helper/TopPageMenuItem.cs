/*
 * Plain data for one menu entry with no logic: picture path, label, page to open, background color
 * and a flag marking the entry as new.
 */
namespace moustique.Helper
{
    public class TopPageMenuItem
    {
        public string ImagePath { get; set; }
        public string ItemText { get; set; }
        public string PageName { get; set; }
        public string BackgroundColor { get; set; }
        public bool IsNew { get; set; }
    }
}
