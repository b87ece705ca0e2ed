// Stand-in for Prism.Services: dialogs shown on the page the user sees.
using System.Threading.Tasks;
using Prism.Navigation;

namespace Prism.Services
{
    public interface IPageDialogService
    {
        Task DisplayAlert(string title, string message, string cancelButton);
        Task<bool> DisplayAlert(string title, string message, string acceptButton, string cancelButton);
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
    }

    public class PageDialogService : IPageDialogService
    {
        /// <summary>
        /// Shows on CurrentPage, the leaf of the top modal or main page, where Prism's service uses
        /// the application's MainPage.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancelButton)
            => PageNavigationService.CurrentPage().DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlert(string title, string message, string acceptButton, string cancelButton)
            => PageNavigationService.CurrentPage().DisplayAlert(title, message, acceptButton, cancelButton);

        public Task DisplayAlertAsync(string title, string message, string cancelButton) => DisplayAlert(title, message, cancelButton);

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
            => DisplayAlert(title, message, acceptButton, cancelButton);
    }
}
