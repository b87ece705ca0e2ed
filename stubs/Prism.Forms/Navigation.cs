// Stand-in for Prism.Navigation: page navigation by registered name or by path, through Xamarin.Forms' own navigation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Has no constructor taking a query string, unlike Prism's, which parses one into entries.
    /// </summary>
    public class NavigationParameters : Dictionary<string, object>
    {
    }

    public interface INavigationAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);
        void OnNavigatedTo(NavigationParameters parameters);
    }

    /// <summary>
    /// Only string names here; Prism also takes a Uri.
    /// </summary>
    public interface INavigationService
    {
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
        Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    public static class NavigationServiceExtensions
    {
        /// <summary>The app's own call form: isModal is useModalNavigation.</summary>
        public static Task NavigateAsync(this INavigationService navigationService, string name, bool isModal)
        {
            return navigationService.NavigateAsync(name, null, isModal);
        }
    }

    /// <summary>Page name to page type, filled by RegisterTypeForNavigation.</summary>
    public static class PageNavigationRegistry
    {
        static readonly Dictionary<string, Type> _pages = new Dictionary<string, Type>();

        public static void Register(string name, Type pageType) => _pages[name] = pageType;

        public static Type GetPageType(string name)
        {
            if (!_pages.TryGetValue(name, out var type))
                throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
            return type;
        }
    }

    /// <summary>The navigation service of one page (or of the application, when Page is null).</summary>
    public class PageNavigationService : INavigationService
    {
        readonly Func<Type, Page> _createPage;

        public PageNavigationService(Func<Type, Page> createPage)
        {
            _createPage = createPage;
        }

        public Page Page { get; set; }

        static Application App => Application.Current;

        public async Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var page = Page;
            var navigationPage = page?.Parent as NavigationPage;
            var modal = useModalNavigation ?? (navigationPage == null || navigationPage.Navigation.NavigationStack.Count <= 1);
            Page previous;
            if (!modal && navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1)
            {
                await navigationPage.PopAsync(animated);
                previous = navigationPage.CurrentPage;
            }
            else if (App.MainPage.Navigation.ModalStack.Count > 0)
            {
                await App.MainPage.Navigation.PopModalAsync(animated);
                previous = CurrentPage();
            }
            else
            {
                return false;
            }
            OnNavigatedFrom(page, parameters);
            OnNavigatedTo(previous, parameters);
            return true;
        }

        /// <summary>
        /// Pages are left without asking, whereas Prism first consults IConfirmNavigation on the
        /// view model, which can cancel the move.
        /// </summary>
        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            parameters = parameters ?? new NavigationParameters();
            var absolute = name.StartsWith("/");
            // Each segment is looked up whole, so PageA?id=1 fails in GetPageType; Prism splits
            // such a query off into the parameters.
            var segments = new Queue<string>(name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            var from = absolute ? CurrentPage() : Page;
            if (absolute || Page == null)
            {
                await ClearModalsAsync();
                var root = CreateChain(segments, null);
                App.MainPage = root;
                OnNavigatedFrom(from, parameters);
                OnNavigatedTo(Leaf(root), parameters);
                return;
            }
            await PushAsync(Page, segments, useModalNavigation, animated, parameters);
        }

        async Task PushAsync(Page current, Queue<string> segments, bool? useModal, bool animated, NavigationParameters parameters)
        {
            if (current is MasterDetailPage masterDetail)
            {
                var detail = CreateChain(segments, null);
                masterDetail.Detail = detail;
                masterDetail.IsPresented = false;
                OnNavigatedTo(Leaf(detail), parameters);
                return;
            }
            var navigationPage = current as NavigationPage ?? current.Parent as NavigationPage;
            var modal = useModal ?? navigationPage == null;
            var next = CreateChain(segments, modal ? null : navigationPage);
            if (modal)
                await App.MainPage.Navigation.PushModalAsync(next, animated);
            else
                await navigationPage.PushAsync(next, animated);
            OnNavigatedFrom(current, parameters);
            OnNavigatedTo(Leaf(next), parameters);
        }

        /// <summary>Builds the first segment's page; a MasterDetailPage takes the rest as its Detail, a NavigationPage wraps the rest.</summary>
        Page CreateChain(Queue<string> segments, NavigationPage into)
        {
            var page = _createPage(PageNavigationRegistry.GetPageType(segments.Dequeue()));
            if (segments.Count == 0) return page;
            if (page is MasterDetailPage masterDetail)
            {
                masterDetail.Detail = CreateChain(segments, null);
            }
            else if (page is NavigationPage navigationPage)
            {
                while (segments.Count > 0)
                    navigationPage.PushAsync(_createPage(PageNavigationRegistry.GetPageType(segments.Dequeue())), false);
            }
            else if (into != null)
            {
                into.PushAsync(page, false);
                var rest = CreateChain(segments, into);
                return rest;
            }
            return page;
        }

        async Task ClearModalsAsync()
        {
            var main = App.MainPage;
            while (main != null && main.Navigation.ModalStack.Count > 0)
                await main.Navigation.PopModalAsync(false);
        }

        /// <summary>The page the user sees: the top modal, else the main page's current leaf.</summary>
        public static Page CurrentPage()
        {
            var main = App?.MainPage;
            if (main == null) return null;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            return Leaf(modal ?? main);
        }

        static Page Leaf(Page page)
        {
            while (true)
            {
                if (page is MasterDetailPage masterDetail) page = masterDetail.Detail;
                else if (page is NavigationPage navigationPage) page = navigationPage.CurrentPage;
                else return page;
            }
        }

        /// <summary>
        /// Only the BindingContext is told; Prism also calls INavigationAware on the page itself
        /// when the page implements it.
        /// </summary>
        static void OnNavigatedFrom(Page page, NavigationParameters parameters)
        {
            (page?.BindingContext as INavigationAware)?.OnNavigatedFrom(parameters);
        }

        static void OnNavigatedTo(Page page, NavigationParameters parameters)
        {
            (page?.BindingContext as INavigationAware)?.OnNavigatedTo(parameters);
        }
    }
}
