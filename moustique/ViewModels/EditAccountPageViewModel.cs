/*
 * Backs a profile edit form: each bound property stores its value and, for most fields, copies it
 * into a private UserInfoModel, so that model tracks the form as the user edits. The constructor
 * checks for a network, loads the country list and any stored profile from IMstqContents, and
 * pushes the stored values through the same setters. Pickers work by index: blood type and sex
 * store the index itself, while nationality and country turn the index into a name from the shared
 * country list. A separate controller handles navigation events, and IsBusy blocks the back button
 * while a TopPage transition is in progress.
 */
using System;
using System.Collections.Generic;

using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism;

using OxyPlot;

using Xamarin.Forms;

using moustique.Views;
using Prism.Services;


namespace moustique.ViewModels
{
	public class EditAccountPageViewModel : BaseViewModel
	{
        #region Property
        /// <summary>
        /// Collects the edits. Each mirrored setter copies its new value here, so the object
        /// reflects the form rather than the stored profile. Nationality, BloodTypes and SexTypes
        /// never write to it.
        /// </summary>
        private UserInfoModel _userInfoModel = new UserInfoModel();

        private string _firstName = string.Empty;
        public string FirstName
		{
			get
			{
				return _firstName;
			}			
			set
			{
				// SetProperty assigns the field and raises change notification only when the value
				// differs. The copy to the model on the next line runs on every set either way,
				// and the other mirrored properties follow the same pattern.
				SetProperty(ref _firstName, value);
                _userInfoModel.FirstName = _firstName;
			}
		}

        private string _lastName = string.Empty;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
                _userInfoModel.LastName = _lastName;
            }
        }

        private string _firstNameSpel = string.Empty;
        public string FirstNameSpel
        {
            get
            {
                return _firstNameSpel;
            }
            set
            {
                SetProperty(ref _firstNameSpel, value);
                _userInfoModel.FirstNameSpel = _firstNameSpel;
            }
        }

        private string _lastNameSpel = string.Empty;
        public string LastNameSpel
        {
            get
            {
                return _lastNameSpel;
            }
            set
            {
                SetProperty(ref _lastNameSpel, value);
                _userInfoModel.LastNameSpel = _lastNameSpel;
            }
        }

        /// <summary>
        /// Picker items. BloodTypeSelectedItem stores a position in this list rather than the text,
        /// so reordering the entries changes what a stored value maps to.
        /// </summary>
        List<string> _bloodTypes = new List<string>() { "A", "B", "O", "AB" };
        public List<string> BloodTypes
        {
            get
            {
                return _bloodTypes;
            }
            set
            {
                SetProperty(ref _bloodTypes, value);
            }
        }
        private int _bloodTypeSelectedItem = default(int);
        public int BloodTypeSelectedItem
        {
            get
            {
                return _bloodTypeSelectedItem;
            }
            set
            {
                SetProperty(ref _bloodTypeSelectedItem, value);
                // Stores the selected index into BloodType. The getter returns the value just set.
                _userInfoModel.BloodType = _bloodTypeSelectedItem;
            }
        }

        /// <summary>
        /// This default matters only when no stored profile is loaded. The initializer bypasses the
        /// setter, which is why the constructor copies Birthday into the model at its end.
        /// </summary>
        private DateTime _birthday = DateTime.Now.AddHours(9);
        public DateTime Birthday
        {
            get
            {
                return _birthday;
            }
            set
            {
                SetProperty(ref _birthday, value);
                _userInfoModel.Birthday = _birthday;
            }
        }

        /// <summary>
        /// Shared by Nationalities and Countries, so both pickers show the same list. It stays null
        /// when the constructor finds no network.
        /// </summary>
        private System.Collections.Generic.List<string> _countryArray;
        public List<string> Nationalities
		{
			get
			{ 
				return _countryArray; 
			} 
		}

        private int _nationalitySelectedItem = default(int);
        public int NationalitySelectedItem
        {
            get
            {
                return _nationalitySelectedItem;
            }
            set
            {
                SetProperty(ref _nationalitySelectedItem, value);
                // Indexes _countryArray directly. If the list is null (the constructor returned
                // early without a network) null is stored; otherwise the setter throws if the index
                // is out of range, for example -1 from a picker with nothing selected.
                _userInfoModel.Nationality = _countryArray?[_nationalitySelectedItem];
            }
        }

        /// <summary>
        /// Unlike the other text fields, this value is not copied into the model. The model's
        /// nationality is set only by NationalitySelectedItem.
        /// </summary>
        private string _nationality = string.Empty;
        public string Nationality
        {
            get
            {
                return _nationality;
            }
            set
            {
                SetProperty(ref _nationality, value);
            }
        }

        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get
            {
                return _postalCode;
            }
            set
            {
                SetProperty(ref _postalCode, value);
                _userInfoModel.PostalCode = _postalCode;
            }
        }   
		
		public List<string> Countries
		{
			get
			{ 
				return _countryArray; 
			} 
		}

        private int _countrySelectedItem = default(int);
        public int CountrySelectedItem
        {
            get
            {
                return _countrySelectedItem;
            }
            set
            {
                SetProperty(ref _countrySelectedItem, value);
                // Uses the same indexing as NationalitySelectedItem. This setter and Country both
                // write the model's Country, so whichever runs last wins. The constructor sets
                // only the index, so the Country text stays empty after a load.
                _userInfoModel.Country = _countryArray?[_countrySelectedItem];
            }
        }

        private string _country = string.Empty;
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                SetProperty(ref _country, value);
                _userInfoModel.Country = _country;
            }
        }

        private string _state = string.Empty;
        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                SetProperty(ref _state, value);
                _userInfoModel.State = _state;
            }
        }

        private string _city = string.Empty;
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                SetProperty(ref _city, value);
                _userInfoModel.City = _city;
            }
        }

        private string _address = string.Empty;
        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                SetProperty(ref _address, value);
                _userInfoModel.Address = _address;
            }
        }

        /// <summary>
        /// Labels come from resources. SexSelectedItem stores the position, so 0 means the first
        /// entry.
        /// </summary>
        private List<string> _sexTypes = new List<string>() { Resources.Msg_Woman, Resources.Msg_Man };
        public List<string> SexTypes
        {
            get
            {
                return _sexTypes;
            }
            set
            {
                SetProperty(ref _sexTypes, value);
            }
        }
        private int _sexSelectedItem = default(int);
        public int SexSelectedItem
        {
            get
            {
                return _sexSelectedItem;
            }
            set
            {
                SetProperty(ref _sexSelectedItem, value);
                _userInfoModel.Sex= _sexSelectedItem;
            }
        }

        private double _height;
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                SetProperty(ref _height, value);
                _userInfoModel.Height = _height;
            }
        }

        private double _weight;
        public double Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                SetProperty(ref _weight, value);
                _userInfoModel.Weight = _weight;
            }
        }

		private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContents;
        IPageDialogService _pageDialogService;
        ViewModelController _controller;
        #endregion


        #region Constructor
        public EditAccountPageViewModel(
			IEventAggregator eventAggregator, 
			INavigationService navigationService,
			IMstqContents mstqContents,
			IPageDialogService pageDialogService) : base()
		{
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            // Created before the network check, so NavigationEventRecieve can still reach the
            // controller when the page opens offline.
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);

            // Without a network the constructor returns before _mstqContents and _countryArray
            // are assigned, and no stored profile is loaded. Bindings to those members then see
            // null.
            if (!CommonDef.IsNetworking())
            {
                _pageDialogService.DisplayAlert("", Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                return;
            }

            _mstqContents = mstqContents;
            _countryArray = _mstqContents.GetMasterCountry();

            UserInfoModel modelA = _mstqContents.GetUserInfo();
            if(modelA != null)
            {
                FirstName = modelA.FirstName;
                FirstNameSpel = modelA.FirstNameSpel;
                LastName = modelA.LastName;
                LastNameSpel = modelA.LastNameSpel;
                // BloodTypeSelectedItem reads as the stored BloodType after this line.
                BloodTypeSelectedItem = modelA.BloodType;
                Birthday = modelA.Birthday;
                // A stored nationality that is not in the list gives -1, which is replaced by 0 so
                // the setter selects a valid entry instead of indexing with -1. For example, with
                // an unknown stored value the model ends up holding _countryArray[0].
                int nationalityIndex = _countryArray.FindIndex(x => x == modelA.Nationality);
                NationalitySelectedItem = nationalityIndex == -1 ? default(int) : nationalityIndex;
                PostalCode = modelA.PostalCode;
                // Same fallback as for nationality. A missing stored country selects index 0, and
                // the setter then writes that entry's name into the model's Country.
                int countryIndex = _countryArray.FindIndex(x => x == modelA.Country);
                CountrySelectedItem = countryIndex == -1 ? default(int) : countryIndex;
                State = modelA.State;
                City = modelA.City;
                Address = modelA.Address;               
                SexSelectedItem = modelA.Sex;
                Weight = modelA.Weight;
                Height = modelA.Height;
            }

            // Reached only on the networked path, so an offline page keeps the base title.
            this.Title = Resources.Msg_EditUserInfo;

            // The _birthday initializer skipped the setter, so without a stored profile the model
            // would not otherwise receive the form's birthday. After a load this only repeats the
            // value already copied.
            _userInfoModel.Birthday = Birthday;

        }
        #endregion


        #region Command
        public DelegateCommand RegistButtonClickedCommand { get; set; }

		/// <summary>
		/// Only awaits a back navigation through the navigation service. Because it is async void,
		/// the command returns before navigation completes.
		/// </summary>
		private async void RegistButtonClicked()
        {
            await this._navigationService.GoBackAsync();
        }
        #endregion


        #region Event receiver
        /// <summary>
        /// IsBusy is raised only around the controller call for "TopPage". Any other page name is
        /// passed to the controller without touching IsBusy.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }

            // 画面遷移の遅延を防止するため、基本的には通知側で待たず、受信側(遷移先)でAwait で処理する。処理が長そうな場合は要検討
            await _controller.NavigationEventRecieved(pageName, false);

            // Cleared only after the awaited controller call returns, so the back button stays
            // blocked for the whole transition.
            if (pageName == "TopPage")
            {
                IsBusy = false;
            }
        }
        #endregion


        /// <summary>
        /// While IsBusy is set, returns true without consulting the base implementation, so a back
        /// press during a TopPage transition does not go through the base handling.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (IsBusy)
            {
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }
}
