/*
 * Plain data holder for a menu entry: its title, target page name and a new-item flag.
 */
namespace moustique.Helper
{
    public class MenuItem
    {
        public MenuItem()
        {
        }

        public string Title { get; set; }
        public string PageName { get; set; }
        public bool IsNew { get; set; }
    }
}
