using Xamarin.Forms;

namespace moustique.Helper
{
    /// <summary>
    /// Custom navigate page.
    /// </summary>
    public class CustomNavigatePage : NavigationPage
    {
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="moustique.Helper.CustomNavigatePage"/> class.
        /// </summary>
        /// <param name="root">Root page.</param>
        public CustomNavigatePage(Page root) : base(root)
        {
            // Both constructors call Init, so the bar colors are the same with or without a root
            // page.
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="moustique.Helper.CustomNavigatePage"/> class.
        /// </summary>
        public CustomNavigatePage()
        {
            Init();
        }

        /// <summary>
        /// Gets a value indicating whether this
        /// <see cref="moustique.Helper.CustomNavigatePage"/> is animated.
        /// </summary>
        /// <value><c>true</c> if animated; otherwise, <c>false</c>.</value>
        public bool Animated { get; private set; }

        /// <summary>
        /// Init this instance.
        /// </summary>
        private void Init()
        {
            // Same blue as the tutorial screen's label text; bar titles and buttons are drawn
            // white on it.
            BarBackgroundColor = Color.FromHex("#42A6ED");
            BarTextColor = Color.White;
        }
    }
}
