/*
 * Page that passes navigation events from the shared event aggregator on to its view model, but
 * only while the page is on screen, which it tracks as it appears and disappears.
 */
using System;

using Xamarin.Forms;
using Prism.Events;
using moustique.ViewModels;

namespace moustique.Views
{
  public partial class UserIdInputPage : CustomContentPage
  {
    private UserIdInputPageViewModel _viewModel => BindingContext as UserIdInputPageViewModel;
    private bool _isVisit = false;

    public UserIdInputPage(IEventAggregator eventAggregator)
    {
      InitializeComponent();

      NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

      eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
      OverrideBackButton = true;
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();

      _isVisit = true;
    }

    protected override void OnDisappearing()
    {
      base.OnDisappearing();

      _isVisit = false;
    }

    private void NavigationEventRecieve(string pageName)
    {
      // Events published while this page is hidden are ignored, so a page that is not showing does
      // not act on them.
      if (_isVisit)
      {
        _viewModel.NavigationEventRecieve(pageName);
      }
    }
  }
}
