// Stand-in for Prism.Unity.Forms' PrismApplication: a Unity container that builds pages and view models,
// each view model with the navigation service of its own page.
using System;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication()
        {
            Container = new UnityContainer();
            Container.RegisterInstance<IEventAggregator>(new EventAggregator());
            Container.RegisterType<IPageDialogService, PageDialogService>(new ContainerControlledLifetimeManager());
            ViewModelLocator.ViewModelFactory = (view, type) =>
                Container.Resolve(type, new DependencyOverride(typeof(INavigationService), CreateNavigationService(view as Page)));
            NavigationService = CreateNavigationService(null);
            RegisterTypes();
            OnInitialized();
        }

        public IUnityContainer Container { get; }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();

        INavigationService CreateNavigationService(Page page)
            => new PageNavigationService(type => (Page)Container.Resolve(type)) { Page = page };
    }

    public static class UnityExtensions
    {
        public static IUnityContainer RegisterTypeForNavigation<TView>(this IUnityContainer container, string name = null) where TView : Page
        {
            PageNavigationRegistry.Register(name ?? typeof(TView).Name, typeof(TView));
            // A navigation page gets its pages from the path, not a root page from the container.
            if (typeof(NavigationPage).IsAssignableFrom(typeof(TView)))
                container.RegisterType<TView>(new InjectionConstructor());
            return container;
        }
    }
}
