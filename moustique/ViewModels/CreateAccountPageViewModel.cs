/*
 * Backs an account-creation page. Each bound property mirrors its input into a shared
 * UserInfoModel, turning picker indices into country names and numeric text into doubles. The
 * registration command checks the account and password, then navigates back and publishes the
 * account through CreateAccountCompletedEvent. The _locker flag and IsBusy block repeated taps and
 * the back button. _locker is set when registration starts and cleared on a validation failure, on
 * an error or in OnAppearing. Navigation events are passed to a ViewModelController built from the
 * same injected services.
 */
using moustique.Messages;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;


namespace moustique.ViewModels
{
	public class CreateAccountPageViewModel : BaseViewModel
	{
		private int _bloodTypeSelectedItem;
		/// <summary>
		/// Collects the profile fields as their setters run. Account and Password stay only in
		/// their own fields.
		/// </summary>
		private UserInfoModel _userInfoModel = new UserInfoModel();
		private int _nationalitySelectedItem;
        /// <summary>
        /// One list serves both the nationality and the country pickers, so both selected indices
        /// point into it.
        /// </summary>
        private readonly List<string> _countryArray;
	    private int _countrySelectedItem;
	    private int _sexSelectedItem;
		private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContents;
        private readonly IPageDialogService _pageDialogService;
		private readonly IEventAggregator _eventAggregator;
		private ViewModelController _controller;

		private string _firstName = string.Empty;
		private string _lastName = string.Empty;
		private string _firstNameSpel = string.Empty;
		private string _lastNameSpel = string.Empty;
		private string _account = string.Empty;
		private string _password = string.Empty;
		/// <summary>
		/// BloodTypeSelectedItem stores an index into this list, not the letter; for example, 3
		/// means AB.
		/// </summary>
		private List<string> _bloodTypes = new List<string>()
			{
				"A",
				"B",
				"O",
				"AB"
			};
		private DateTime _birthday = DateTime.Now;
		private string _nationality = string.Empty;
		private string _postalCode = string.Empty;
		private string _country = string.Empty;
		private string _state = string.Empty;
		private string _city = string.Empty;
		private string _address = string.Empty;
		/// <summary>
		/// SexSelectedItem stores an index into this list: 0 is Resources.Msg_Woman and 1 is
		/// Resources.Msg_Man.
		/// </summary>
		private List<string> _sexTypes = new List<string>()
			{
				Resources.Msg_Woman,
				Resources.Msg_Man
			};
		private string _height = string.Empty;
		private string _weight = string.Empty;

		public CreateAccountPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContents, IPageDialogService pageDialogService)
		{
			_navigationService = navigationService;
			_pageDialogService = pageDialogService;

            // The network check runs before the other fields are set. When offline, it shows the
            // alert and starts going back without awaiting either call. It then returns before the
            // country list and RegistButtonClickedCommand are assigned.
            if (!moustique.CommonDef.IsNetworking())
            {
                _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                _navigationService.GoBackAsync();
                return;
            }
		    
			_eventAggregator = eventAggregator;
			_mstqContents = mstqContents;


			_countryArray = _mstqContents.GetMasterCountry();

			RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);

			_controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);

			Title = Resources.Msg_CreateAccount;

			// Birthday starts at DateTime.Now through its field rather than its setter, so the
			// model is given that value here.
			_userInfoModel.Birthday = Birthday;
		}

		public string FirstName
		{
			get { return _firstName; }
			set
			{
				SetProperty(ref _firstName, value);
				_userInfoModel.FirstName = _firstName;
			}
		}

		public string LastName
		{
			get { return _lastName; }
			set
			{
				SetProperty(ref _lastName, value);
				_userInfoModel.LastName = _lastName;
			}
		}

		public string FirstNameSpel
		{
			get { return _firstNameSpel; }
			set
			{
				SetProperty(ref _firstNameSpel, value);
				_userInfoModel.FirstNameSpel = _firstNameSpel;
			}
		}

		public string LastNameSpel
		{
			get { return _lastNameSpel; }
			set
			{
				SetProperty(ref _lastNameSpel, value);
				_userInfoModel.LastNameSpel = _lastNameSpel;
			}
		}

		public string Account
		{
			get { return _account; }
			set
			{
				SetProperty(ref _account, value);
			}
		}

		public string Password
		{
			get { return _password; }
			set
			{
				SetProperty(ref _password, value);
			}
		}

		public List<string> BloodTypes
		{
			get { return _bloodTypes; }
			set { SetProperty(ref _bloodTypes, value); }
		}

		public int BloodTypeSelectedItem
		{
			get { return _bloodTypeSelectedItem; }
			set
			{
				SetProperty(ref _bloodTypeSelectedItem, value);
				_userInfoModel.BloodType = _bloodTypeSelectedItem;
			}
		}

		public DateTime Birthday
		{
			get { return _birthday; }
			set
			{
				SetProperty(ref _birthday, value);
				_userInfoModel.Birthday = _birthday;
			}
		}

		public List<string> Nationalities
		{
			get { return _countryArray; }
		}

		public int NationalitySelectedItem
		{
			get { return _nationalitySelectedItem; }
			set
			{
				SetProperty(ref _nationalitySelectedItem, value);
				// The index is used directly on _countryArray, so it must lie in 0..Count-1; for
				// example, index 2 stores the third country name.
				_userInfoModel.Nationality = _countryArray[_nationalitySelectedItem];
			}
		}

		public string Nationality
		{
			get { return _nationality; }
			set { SetProperty(ref _nationality, value); }
		}

		public string PostalCode
		{
			get { return _postalCode; }
            set
            {
                SetProperty(ref _postalCode, value);
                _userInfoModel.PostalCode = _postalCode;
            }
		}

		public List<string> Countries
		{
			get { return _countryArray; }
		}

        public int CountrySelectedItem
		{
            get { return _countrySelectedItem; }
			set
			{
                SetProperty(ref _countrySelectedItem, value);
				// The model's Country is written both by this index setter and by the Country text
				// setter, so whichever ran last wins.
				_userInfoModel.Country = _countryArray[_countrySelectedItem];
			}
		}

		public string Country
		{
			get { return _country; }
            set
            {
                SetProperty(ref _country, value);
                _userInfoModel.Country = _country;
            }
		}

		public string State
		{
			get { return _state; }
            set
            {
                SetProperty(ref _state, value);
                _userInfoModel.State = _state;
            }
		}

		public string City
		{
			get { return _city; }
		    set
		    {
		        SetProperty(ref _city, value);
                _userInfoModel.City = _city;
            }
		}

		public string Address
		{
			get { return _address; }
            set
            {
                SetProperty(ref _address, value);
                _userInfoModel.Address = _address;
            }
		}

		public List<string> SexTypes
		{
			get { return _sexTypes; }
			set { SetProperty(ref _sexTypes, value); }
		}

		public int SexSelectedItem
		{
			get { return _sexSelectedItem; }
			set
			{
				SetProperty(ref _sexSelectedItem, value);
			    _userInfoModel.Sex = _sexSelectedItem;
			}
		}

		public string Height
		{
			get { return _height; }
			set
			{
				SetProperty(ref _height, value);
				
				double height;
		        // The TryParse result is ignored. Text that fails to parse, such as empty or
		        // "abc", stores 0, while "170" stores 170.
		        double.TryParse(_height, out height);
				_userInfoModel.Height = height;
			}
		}

		public string Weight
		{
			get { return _weight; }
			set
			{
				SetProperty(ref _weight, value);

                double weight;
                // Same rule as Height: text that does not parse stores 0.
                double.TryParse(_weight, out weight);
                _userInfoModel.Weight = weight;
            }
		}

		public DelegateCommand RegistButtonClickedCommand
		{
			get;
			set;
		}

		private async void RegistButtonClicked()
		{
			System.Exception tmpError = null;
			try
			{
				// Drops taps that arrive while a registration is in progress. Each validation
				// branch below clears _locker before its dialog so the user can try again.
				if (_locker) return;
				_locker = true;

				if (string.IsNullOrEmpty(Account))
				{
					_locker = false;
					await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoAccount, Resources.Msg_OK);
					return;
				}

				// Accepts letters, digits and ._%+- before a single @, then letters, digits, dots
				// or hyphens, ending in a dot and 2 to 4 letters, ignoring case. An ending of 5
				// letters after the last dot fails.
				if (!Regex.IsMatch(Account, "\\A[A-Z0-9._%+-]+@[A-Z0-9.-]+\\.[A-Z]{2,4}\\z", RegexOptions.IgnoreCase))
				{
					_locker = false;
					await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrInvalidAccountFormat, Resources.Msg_OK);
					return;
				}

				if (string.IsNullOrEmpty(Password))
				{
					_locker = false;
					await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoPassword, Resources.Msg_OK);
					return;
				}

				_userInfoModel.UserId = -999;
				IsBusy = true;
				IsBusy = false;
				// On success _locker stays set, so later taps are ignored until OnAppearing clears
				// it. The page goes back first, and the account is published after that.
				await _navigationService.GoBackAsync();
				_eventAggregator.GetEvent<CreateAccountCompletedEvent>().Publish(Account);
			}
			catch (Exception ex)
			{
				// The exception is held and reported after the try block as a network-error
				// dialog, with _locker cleared so the button works again.
				tmpError = ex;
			}

			if (tmpError != null)
			{
				_locker = false;
				await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
			}
        }

		public async void NavigationEventRecieve(string pageName)
		{
			// IsBusy stays true while the controller handles the event, which also makes
			// OnBackButtonPressed return true.
			IsBusy = true;

			// ネットワークエラーを知らせてくれた画面がここだったら、先にネットワークを確認しておく
			bool isFirst = false;
			if (pageName == "CreateAccountPage")
			{
				isFirst = true;
			}

			await _controller.NavigationEventRecieved(pageName, false, true, isFirst);

			IsBusy = false;
		}

        public void OnAppearing()
        {
            // Clears any lock still set, such as after a successful registration, each time the
            // page appears.
            _locker = false;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
		{
			base.OnNavigatedFrom(parameters);
		}

		/// <summary>
		/// 戻るボタンを押しても前のページにいかないようにする
		/// (エラー時のダイアログを出している時と、ネットワーク通信中の時)
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			// Returns true while _locker or IsBusy is set; otherwise the result comes from the
			// base class.
			return (_locker || IsBusy) ? true : base.OnBackButtonPressed();
		}
	}
}
