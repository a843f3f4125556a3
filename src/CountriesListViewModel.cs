/*
 * Supplies a searchable list of country entries for a Xamarin.Forms page and records the chosen
 * entry in a static field of SearchCountryPage before popping the page. AllCountryCodes rebuilds
 * the full list from literals on every read. CountriesList holds what is displayed: it starts as
 * that full list and is replaced by FilterNames whenever SearchText is assigned. Selecting an item
 * runs OnCountrySelectedCommand, which passes the item to SelectContry; that method writes the
 * static field and then pops the navigation stack held in _navigation. DefaultCountry looks up one
 * entry by name in a fresh copy of the list.
 */
namespace draritra
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    /// <summary>
    /// Exposes CountriesList, SearchText and OnCountrySelectedCommand as its public working
    /// surface, and the other members feed those three. IsBusy and DefaultCountry are not read
    /// anywhere in this class. Settable properties go through SetProperty from the ObservableObject
    /// base.
    /// </summary>
    public class CountriesListViewModel : ObservableObject
	{
		/// <summary>
		/// Navigation stack supplied by the constructor and stored as given, with no null check.
		/// Only SelectContry uses it, to pop the current page once a country is chosen, so a null
		/// here would throw only at that point, when PopAsync is called on it.
		/// </summary>
		readonly INavigation _navigation;

		/// <summary>
		/// Set once in the constructor. The private setter keeps outside code from replacing it, so
		/// every selection goes through the same lambda and SelectContry.
		/// </summary>
		public ICommand OnCountrySelectedCommand { get; private set; }

		/// <summary>
		/// Builds the initial state in a fixed order: the busy flag is cleared, navigation is
		/// stored, the full list is published, and then the selection command is created.
		/// SearchText stays null, which is consistent with showing the unfiltered list.
		/// </summary>
		public CountriesListViewModel(INavigation navigation) : base(false)
		{
			// Assigned through the property rather than the field, so even this first value passes
			// through SetProperty like any later update would.
			IsBusy = false;
			_navigation = navigation;
			// Starts on the complete, unfiltered list. This is the same state that FilterNames
			// produces for a null, empty or blank filter.
			CountriesList = AllCountryCodes;
			// The async lambda is passed where Command takes an Action, so it runs as an async
			// void delegate. Execute returns at the first await inside SelectContry, and the page
			// pop completes afterwards.
			OnCountrySelectedCommand = new Command(async (e) =>  {
				// The as cast yields null for a null parameter or for any object that is not a
				// CountryCode, and that null is passed to SelectContry unchanged.
				CountryCode c = e as CountryCode;
                // Because the lambda is async void, an exception from the awaited task is not
                // returned to whoever called Execute. It is raised on the captured synchronization
                // context instead.
                await SelectContry(c);
			});
		}

		/// <summary>
		/// Looks up the entry whose name is exactly Egypt in a freshly built list. AllCountryCodes
		/// creates new objects on every read, so the returned instance is never the same object as
		/// any item in CountriesList. A reference comparison with a selected item is therefore
		/// false even for the Egypt row.
		/// </summary>
		public CountryCode DefaultCountry
		{
			get
			{
				// FirstOrDefault stops at the first match and returns null when no name matches,
				// for example if the Egypt entry's Country string were changed.
				return AllCountryCodes.FirstOrDefault((CountryCode c) =>
				{
					// Uses ordinal, case-sensitive string equality on the display name only. The
					// ISO and Code values play no part in this lookup.
					return c.Country == "Egypt";
				});
			}
		}

		/// <summary>
		/// Backing field for what is displayed: either the full list or a filtered copy built by
		/// FilterNames. This class always swaps in a new collection and never edits one in place,
		/// so CollectionChanged on an old instance does not fire when the filter changes.
		/// </summary>
		ObservableCollection<CountryCode> _countriesList;
		/// <summary>
		/// list of countries
		/// </summary>
		/// <value>The countries list.</value>
		public ObservableCollection<CountryCode> CountriesList
		{
			get
			{
				return _countriesList;
			}
			set
			{
				SetProperty(ref _countriesList, value);
			}
		}

		/// <summary>
		/// Builds a brand-new collection of brand-new entries on every read, so each access pays
		/// for the whole construction and edits to one result are not seen by the next. FilterNames
		/// and DefaultCountry each call it again. List order is the order of the Add calls below,
		/// and filtered results keep that order.
		/// </summary>
		public ObservableCollection<CountryCode> AllCountryCodes
		{
			get
			{
				// The collection stays local until it is returned, so no listener is attached to
				// it and no change events reach anyone while it is being filled.
				ObservableCollection<CountryCode> countries = new ObservableCollection<CountryCode>();
				// Every ISO value in this list is two letters followed by a space. For example,
				// "AF " is three characters long, so comparing it with a bare two-letter code only
				// matches after Trim.
				countries.Add(new CountryCode
				{
					Country = "Afghanistan",
					Code = "93",
					ISO = "AF "
				});
				countries.Add(new CountryCode
				{
					Country = "Albania",
					Code = "355",
					ISO = "AL "
				});
				countries.Add(new CountryCode
				{
					Country = "Algeria",
					Code = "213",
					ISO = "DZ "
				});
				// Code is a string, not a number, and some values contain a hyphen, as this one
				// does. int.Parse succeeds on "93" but throws on "1-684".
				countries.Add(new CountryCode
				{
					Country = "American Samoa",
					Code = "1-684",
					ISO = "AS "
				});
				countries.Add(new CountryCode
				{
					Country = "Andorra",
					Code = "376",
					ISO = "AD "
				});
				countries.Add(new CountryCode
				{
					Country = "Angola",
					Code = "244",
					ISO = "AO "
				});
				countries.Add(new CountryCode
				{
					Country = "Anguilla",
					Code = "1-264",
					ISO = "AI "
				});
				countries.Add(new CountryCode
				{
					Country = "Antarctica",
					Code = "672",
					ISO = "AQ "
				});
				countries.Add(new CountryCode
				{
					Country = "Antigua and Barbuda",
					Code = "1-268",
					ISO = "AG "
				});
				countries.Add(new CountryCode
				{
					Country = "Argentina",
					Code = "54",
					ISO = "AR "
				});
				countries.Add(new CountryCode
				{
					Country = "Armenia",
					Code = "374",
					ISO = "AM "
				});
				countries.Add(new CountryCode
				{
					Country = "Aruba",
					Code = "297",
					ISO = "AW "
				});
				// Code values are not unique. "61" appears here and again for Christmas Island and
				// Cocos Islands, so a first-match search by Code returns Australia because it is
				// added first.
				countries.Add(new CountryCode
				{
					Country = "Australia",
					Code = "61",
					ISO = "AU "
				});
				countries.Add(new CountryCode
				{
					Country = "Austria",
					Code = "43",
					ISO = "AT "
				});
				countries.Add(new CountryCode
				{
					Country = "Azerbaijan",
					Code = "994",
					ISO = "AZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Bahamas",
					Code = "1-242",
					ISO = "BS "
				});
				countries.Add(new CountryCode
				{
					Country = "Bahrain",
					Code = "973",
					ISO = "BH "
				});
				countries.Add(new CountryCode
				{
					Country = "Bangladesh",
					Code = "880",
					ISO = "BD "
				});
				countries.Add(new CountryCode
				{
					Country = "Barbados",
					Code = "1-246",
					ISO = "BB "
				});
				countries.Add(new CountryCode
				{
					Country = "Belarus",
					Code = "375",
					ISO = "BY "
				});
				countries.Add(new CountryCode
				{
					Country = "Belgium",
					Code = "32",
					ISO = "BE "
				});
				countries.Add(new CountryCode
				{
					Country = "Belize",
					Code = "501",
					ISO = "BZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Benin",
					Code = "229",
					ISO = "BJ "
				});
				countries.Add(new CountryCode
				{
					Country = "Bermuda",
					Code = "1-441",
					ISO = "BM "
				});
				countries.Add(new CountryCode
				{
					Country = "Bhutan",
					Code = "975",
					ISO = "BT "
				});
				countries.Add(new CountryCode
				{
					Country = "Bolivia",
					Code = "591",
					ISO = "BO "
				});
				countries.Add(new CountryCode
				{
					Country = "Bosnia and Herzegovina",
					Code = "387",
					ISO = "BA "
				});
				countries.Add(new CountryCode
				{
					Country = "Botswana",
					Code = "267",
					ISO = "BW "
				});
				countries.Add(new CountryCode
				{
					Country = "Brazil",
					Code = "55",
					ISO = "BR "
				});
				countries.Add(new CountryCode
				{
					Country = "British Indian Ocean Territory",
					Code = "246",
					ISO = "IO "
				});
				countries.Add(new CountryCode
				{
					Country = "British Virgin Islands",
					Code = "1-284",
					ISO = "VG "
				});
				countries.Add(new CountryCode
				{
					Country = "Brunei",
					Code = "673",
					ISO = "BN "
				});
				countries.Add(new CountryCode
				{
					Country = "Bulgaria",
					Code = "359",
					ISO = "BG "
				});
				countries.Add(new CountryCode
				{
					Country = "Burkina Faso",
					Code = "226",
					ISO = "BF "
				});
				countries.Add(new CountryCode
				{
					Country = "Burundi",
					Code = "257",
					ISO = "BI "
				});
				countries.Add(new CountryCode
				{
					Country = "Cambodia",
					Code = "855",
					ISO = "KH "
				});
				countries.Add(new CountryCode
				{
					Country = "Cameroon",
					Code = "237",
					ISO = "CM "
				});
				// Canada and United States both carry Code "1", so only Country or ISO tells them
				// apart.
				countries.Add(new CountryCode
				{
					Country = "Canada",
					Code = "1",
					ISO = "CA "
				});
				countries.Add(new CountryCode
				{
					Country = "Cape Verde",
					Code = "238",
					ISO = "CV "
				});
				countries.Add(new CountryCode
				{
					Country = "Cayman Islands",
					Code = "1-345",
					ISO = "KY "
				});
				countries.Add(new CountryCode
				{
					Country = "Central African Republic",
					Code = "236",
					ISO = "CF "
				});
				countries.Add(new CountryCode
				{
					Country = "Chad",
					Code = "235",
					ISO = "TD "
				});
				countries.Add(new CountryCode
				{
					Country = "Chile",
					Code = "56",
					ISO = "CL "
				});
				countries.Add(new CountryCode
				{
					Country = "China",
					Code = "86",
					ISO = "CN "
				});
				countries.Add(new CountryCode
				{
					Country = "Christmas Island",
					Code = "61",
					ISO = "CX "
				});
				countries.Add(new CountryCode
				{
					Country = "Cocos Islands",
					Code = "61",
					ISO = "CC "
				});
				countries.Add(new CountryCode
				{
					Country = "Colombia",
					Code = "57",
					ISO = "CO "
				});
				countries.Add(new CountryCode
				{
					Country = "Comoros",
					Code = "269",
					ISO = "KM "
				});
				countries.Add(new CountryCode
				{
					Country = "Cook Islands",
					Code = "682",
					ISO = "CK "
				});
				countries.Add(new CountryCode
				{
					Country = "Costa Rica",
					Code = "506",
					ISO = "CR "
				});
				countries.Add(new CountryCode
				{
					Country = "Croatia",
					Code = "385",
					ISO = "HR "
				});
				countries.Add(new CountryCode
				{
					Country = "Cuba",
					Code = "53",
					ISO = "CU "
				});
				countries.Add(new CountryCode
				{
					Country = "Curacao",
					Code = "599",
					ISO = "CW "
				});
				countries.Add(new CountryCode
				{
					Country = "Cyprus",
					Code = "357",
					ISO = "CY "
				});
				countries.Add(new CountryCode
				{
					Country = "Czech Republic",
					Code = "420",
					ISO = "CZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Democratic Republic of the Congo",
					Code = "243",
					ISO = "CD "
				});
				countries.Add(new CountryCode
				{
					Country = "Denmark",
					Code = "45",
					ISO = "DK "
				});
				countries.Add(new CountryCode
				{
					Country = "Djibouti",
					Code = "253",
					ISO = "DJ "
				});
				countries.Add(new CountryCode
				{
					Country = "Dominica",
					Code = "1-767",
					ISO = "DM "
				});
				// A single Code string can hold several comma-separated values. Splitting this one
				// on ", " gives three parts: "1-809", "1-829" and "1-849".
				countries.Add(new CountryCode
				{
					Country = "Dominican Republic",
					Code = "1-809, 1-829, 1-849",
					ISO = "DO "
				});
				countries.Add(new CountryCode
				{
					Country = "East Timor",
					Code = "670",
					ISO = "TL "
				});
				countries.Add(new CountryCode
				{
					Country = "Ecuador",
					Code = "593",
					ISO = "EC "
				});
				// This is the entry DefaultCountry searches for by name. Changing its Country
				// string makes DefaultCountry return null.
				countries.Add(new CountryCode
				{
					Country = "Egypt",
					Code = "20",
					ISO = "EG "
				});
				countries.Add(new CountryCode
				{
					Country = "El Salvador",
					Code = "503",
					ISO = "SV "
				});
				countries.Add(new CountryCode
				{
					Country = "Equatorial Guinea",
					Code = "240",
					ISO = "GQ "
				});
				countries.Add(new CountryCode
				{
					Country = "Eritrea",
					Code = "291",
					ISO = "ER "
				});
				countries.Add(new CountryCode
				{
					Country = "Estonia",
					Code = "372",
					ISO = "EE "
				});
				countries.Add(new CountryCode
				{
					Country = "Ethiopia",
					Code = "251",
					ISO = "ET "
				});
				countries.Add(new CountryCode
				{
					Country = "Falkland Islands",
					Code = "500",
					ISO = "FK "
				});
				countries.Add(new CountryCode
				{
					Country = "Faroe Islands",
					Code = "298",
					ISO = "FO "
				});
				countries.Add(new CountryCode
				{
					Country = "Fiji",
					Code = "679",
					ISO = "FJ "
				});
				countries.Add(new CountryCode
				{
					Country = "Finland",
					Code = "358",
					ISO = "FI "
				});
				countries.Add(new CountryCode
				{
					Country = "France",
					Code = "33",
					ISO = "FR "
				});
				countries.Add(new CountryCode
				{
					Country = "French Polynesia",
					Code = "689",
					ISO = "PF "
				});
				countries.Add(new CountryCode
				{
					Country = "Gabon",
					Code = "241",
					ISO = "GA "
				});
				countries.Add(new CountryCode
				{
					Country = "Gambia",
					Code = "220",
					ISO = "GM "
				});
				countries.Add(new CountryCode
				{
					Country = "Georgia",
					Code = "995",
					ISO = "GE "
				});
				countries.Add(new CountryCode
				{
					Country = "Germany",
					Code = "49",
					ISO = "DE "
				});
				countries.Add(new CountryCode
				{
					Country = "Ghana",
					Code = "233",
					ISO = "GH "
				});
				countries.Add(new CountryCode
				{
					Country = "Gibraltar",
					Code = "350",
					ISO = "GI "
				});
				countries.Add(new CountryCode
				{
					Country = "Greece",
					Code = "30",
					ISO = "GR "
				});
				countries.Add(new CountryCode
				{
					Country = "Greenland",
					Code = "299",
					ISO = "GL "
				});
				countries.Add(new CountryCode
				{
					Country = "Grenada",
					Code = "1-473",
					ISO = "GD "
				});
				countries.Add(new CountryCode
				{
					Country = "Guam",
					Code = "1-671",
					ISO = "GU "
				});
				countries.Add(new CountryCode
				{
					Country = "Guatemala",
					Code = "502",
					ISO = "GT "
				});
				// The part before the hyphen is not always one digit. Splitting this Code on '-'
				// yields "44" and "1481".
				countries.Add(new CountryCode
				{
					Country = "Guernsey",
					Code = "44-1481",
					ISO = "GG "
				});
				countries.Add(new CountryCode
				{
					Country = "Guinea",
					Code = "224",
					ISO = "GN "
				});
				countries.Add(new CountryCode
				{
					Country = "Guinea-Bissau",
					Code = "245",
					ISO = "GW "
				});
				countries.Add(new CountryCode
				{
					Country = "Guyana",
					Code = "592",
					ISO = "GY "
				});
				countries.Add(new CountryCode
				{
					Country = "Haiti",
					Code = "509",
					ISO = "HT "
				});
				countries.Add(new CountryCode
				{
					Country = "Honduras",
					Code = "504",
					ISO = "HN "
				});
				countries.Add(new CountryCode
				{
					Country = "Hong Kong",
					Code = "852",
					ISO = "HK "
				});
				countries.Add(new CountryCode
				{
					Country = "Hungary",
					Code = "36",
					ISO = "HU "
				});
				countries.Add(new CountryCode
				{
					Country = "Iceland",
					Code = "354",
					ISO = "IS "
				});
				countries.Add(new CountryCode
				{
					Country = "India",
					Code = "91",
					ISO = "IN "
				});
				countries.Add(new CountryCode
				{
					Country = "Indonesia",
					Code = "62",
					ISO = "ID "
				});
				countries.Add(new CountryCode
				{
					Country = "Iran",
					Code = "98",
					ISO = "IR "
				});
				countries.Add(new CountryCode
				{
					Country = "Iraq",
					Code = "964",
					ISO = "IQ "
				});
				countries.Add(new CountryCode
				{
					Country = "Ireland",
					Code = "353",
					ISO = "IE "
				});
				countries.Add(new CountryCode
				{
					Country = "Isle of Man",
					Code = "44-1624",
					ISO = "IM "
				});
				countries.Add(new CountryCode
				{
					Country = "Israel",
					Code = "972",
					ISO = "IL "
				});
				countries.Add(new CountryCode
				{
					Country = "Italy",
					Code = "39",
					ISO = "IT "
				});
				countries.Add(new CountryCode
				{
					Country = "Ivory Coast",
					Code = "225",
					ISO = "CI "
				});
				countries.Add(new CountryCode
				{
					Country = "Jamaica",
					Code = "1-876",
					ISO = "JM "
				});
				countries.Add(new CountryCode
				{
					Country = "Japan",
					Code = "81",
					ISO = "JP "
				});
				countries.Add(new CountryCode
				{
					Country = "Jersey",
					Code = "44-1534",
					ISO = "JE "
				});
				countries.Add(new CountryCode
				{
					Country = "Jordan",
					Code = "962",
					ISO = "JO "
				});
				// Shares Code "7" with Russia, which is added later, so a first-match search on
				// "7" returns Kazakhstan.
				countries.Add(new CountryCode
				{
					Country = "Kazakhstan",
					Code = "7",
					ISO = "KZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Kenya",
					Code = "254",
					ISO = "KE "
				});
				countries.Add(new CountryCode
				{
					Country = "Kiribati",
					Code = "686",
					ISO = "KI "
				});
				countries.Add(new CountryCode
				{
					Country = "Kosovo",
					Code = "383",
					ISO = "XK "
				});
				countries.Add(new CountryCode
				{
					Country = "Kuwait",
					Code = "965",
					ISO = "KW "
				});
				countries.Add(new CountryCode
				{
					Country = "Kyrgyzstan",
					Code = "996",
					ISO = "KG "
				});
				countries.Add(new CountryCode
				{
					Country = "Laos",
					Code = "856",
					ISO = "LA "
				});
				countries.Add(new CountryCode
				{
					Country = "Latvia",
					Code = "371",
					ISO = "LV "
				});
				countries.Add(new CountryCode
				{
					Country = "Lebanon",
					Code = "961",
					ISO = "LB "
				});
				countries.Add(new CountryCode
				{
					Country = "Lesotho",
					Code = "266",
					ISO = "LS "
				});
				countries.Add(new CountryCode
				{
					Country = "Liberia",
					Code = "231",
					ISO = "LR "
				});
				countries.Add(new CountryCode
				{
					Country = "Libya",
					Code = "218",
					ISO = "LY "
				});
				countries.Add(new CountryCode
				{
					Country = "Liechtenstein",
					Code = "423",
					ISO = "LI "
				});
				countries.Add(new CountryCode
				{
					Country = "Lithuania",
					Code = "370",
					ISO = "LT "
				});
				countries.Add(new CountryCode
				{
					Country = "Luxembourg",
					Code = "352",
					ISO = "LU "
				});
				countries.Add(new CountryCode
				{
					Country = "Macau",
					Code = "853",
					ISO = "MO "
				});
				countries.Add(new CountryCode
				{
					Country = "Macedonia",
					Code = "389",
					ISO = "MK "
				});
				countries.Add(new CountryCode
				{
					Country = "Madagascar",
					Code = "261",
					ISO = "MG "
				});
				countries.Add(new CountryCode
				{
					Country = "Malawi",
					Code = "265",
					ISO = "MW "
				});
				countries.Add(new CountryCode
				{
					Country = "Malaysia",
					Code = "60",
					ISO = "MY "
				});
				countries.Add(new CountryCode
				{
					Country = "Maldives",
					Code = "960",
					ISO = "MV "
				});
				countries.Add(new CountryCode
				{
					Country = "Mali",
					Code = "223",
					ISO = "ML "
				});
				countries.Add(new CountryCode
				{
					Country = "Malta",
					Code = "356",
					ISO = "MT "
				});
				countries.Add(new CountryCode
				{
					Country = "Marshall Islands",
					Code = "692",
					ISO = "MH "
				});
				countries.Add(new CountryCode
				{
					Country = "Mauritania",
					Code = "222",
					ISO = "MR "
				});
				countries.Add(new CountryCode
				{
					Country = "Mauritius",
					Code = "230",
					ISO = "MU "
				});
				countries.Add(new CountryCode
				{
					Country = "Mayotte",
					Code = "262",
					ISO = "YT "
				});
				countries.Add(new CountryCode
				{
					Country = "Mexico",
					Code = "52",
					ISO = "MX "
				});
				countries.Add(new CountryCode
				{
					Country = "Micronesia",
					Code = "691",
					ISO = "FM "
				});
				countries.Add(new CountryCode
				{
					Country = "Moldova",
					Code = "373",
					ISO = "MD "
				});
				countries.Add(new CountryCode
				{
					Country = "Monaco",
					Code = "377",
					ISO = "MC "
				});
				countries.Add(new CountryCode
				{
					Country = "Mongolia",
					Code = "976",
					ISO = "MN "
				});
				countries.Add(new CountryCode
				{
					Country = "Montenegro",
					Code = "382",
					ISO = "ME "
				});
				countries.Add(new CountryCode
				{
					Country = "Montserrat",
					Code = "1-664",
					ISO = "MS "
				});
				countries.Add(new CountryCode
				{
					Country = "Morocco",
					Code = "212",
					ISO = "MA "
				});
				countries.Add(new CountryCode
				{
					Country = "Mozambique",
					Code = "258",
					ISO = "MZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Myanmar",
					Code = "95",
					ISO = "MM "
				});
				countries.Add(new CountryCode
				{
					Country = "Namibia",
					Code = "264",
					ISO = "NA "
				});
				countries.Add(new CountryCode
				{
					Country = "Nauru",
					Code = "674",
					ISO = "NR "
				});
				countries.Add(new CountryCode
				{
					Country = "Nepal",
					Code = "977",
					ISO = "NP "
				});
				countries.Add(new CountryCode
				{
					Country = "Netherlands",
					Code = "31",
					ISO = "NL "
				});
				// Same Code "599" as Curacao. The two entries differ in Country and in ISO ("AN "
				// versus "CW ").
				countries.Add(new CountryCode
				{
					Country = "Netherlands Antilles",
					Code = "599",
					ISO = "AN "
				});
				countries.Add(new CountryCode
				{
					Country = "New Caledonia",
					Code = "687",
					ISO = "NC "
				});
				countries.Add(new CountryCode
				{
					Country = "New Zealand",
					Code = "64",
					ISO = "NZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Nicaragua",
					Code = "505",
					ISO = "NI "
				});
				countries.Add(new CountryCode
				{
					Country = "Niger",
					Code = "227",
					ISO = "NE "
				});
				countries.Add(new CountryCode
				{
					Country = "Nigeria",
					Code = "234",
					ISO = "NG "
				});
				countries.Add(new CountryCode
				{
					Country = "Niue",
					Code = "683",
					ISO = "NU "
				});
				countries.Add(new CountryCode
				{
					Country = "North Korea",
					Code = "850",
					ISO = "KP "
				});
				countries.Add(new CountryCode
				{
					Country = "Northern Mariana Islands",
					Code = "1-670",
					ISO = "MP "
				});
				countries.Add(new CountryCode
				{
					Country = "Norway",
					Code = "47",
					ISO = "NO "
				});
				countries.Add(new CountryCode
				{
					Country = "Oman",
					Code = "968",
					ISO = "OM "
				});
				countries.Add(new CountryCode
				{
					Country = "Pakistan",
					Code = "92",
					ISO = "PK "
				});
				countries.Add(new CountryCode
				{
					Country = "Palau",
					Code = "680",
					ISO = "PW "
				});
				countries.Add(new CountryCode
				{
					Country = "Palestine",
					Code = "970",
					ISO = "PS "
				});
				countries.Add(new CountryCode
				{
					Country = "Panama",
					Code = "507",
					ISO = "PA "
				});
				countries.Add(new CountryCode
				{
					Country = "Papua New Guinea",
					Code = "675",
					ISO = "PG "
				});
				countries.Add(new CountryCode
				{
					Country = "Paraguay",
					Code = "595",
					ISO = "PY "
				});
				countries.Add(new CountryCode
				{
					Country = "Peru",
					Code = "51",
					ISO = "PE "
				});
				countries.Add(new CountryCode
				{
					Country = "Philippines",
					Code = "63",
					ISO = "PH "
				});
				// Shares Code "64" with New Zealand, which is added just before it in the list.
				countries.Add(new CountryCode
				{
					Country = "Pitcairn",
					Code = "64",
					ISO = "PN "
				});
				countries.Add(new CountryCode
				{
					Country = "Poland",
					Code = "48",
					ISO = "PL "
				});
				countries.Add(new CountryCode
				{
					Country = "Portugal",
					Code = "351",
					ISO = "PT "
				});
				// Another multi-value Code string. Splitting on ", " gives "1-787" and "1-939".
				countries.Add(new CountryCode
				{
					Country = "Puerto Rico",
					Code = "1-787, 1-939",
					ISO = "PR "
				});
				countries.Add(new CountryCode
				{
					Country = "Qatar",
					Code = "974",
					ISO = "QA "
				});
				countries.Add(new CountryCode
				{
					Country = "Republic of the Congo",
					Code = "242",
					ISO = "CG "
				});
				// Same Code "262" as Mayotte. Saint Barthelemy and Saint Martin likewise share
				// "590", and Morocco and Western Sahara share "212".
				countries.Add(new CountryCode
				{
					Country = "Reunion",
					Code = "262",
					ISO = "RE "
				});
				countries.Add(new CountryCode
				{
					Country = "Romania",
					Code = "40",
					ISO = "RO "
				});
				countries.Add(new CountryCode
				{
					Country = "Russia",
					Code = "7",
					ISO = "RU "
				});
				countries.Add(new CountryCode
				{
					Country = "Rwanda",
					Code = "250",
					ISO = "RW "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Barthelemy",
					Code = "590",
					ISO = "BL "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Helena",
					Code = "290",
					ISO = "SH "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Kitts and Nevis",
					Code = "1-869",
					ISO = "KN "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Lucia",
					Code = "1-758",
					ISO = "LC "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Martin",
					Code = "590",
					ISO = "MF "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Pierre and Miquelon",
					Code = "508",
					ISO = "PM "
				});
				countries.Add(new CountryCode
				{
					Country = "Saint Vincent and the Grenadines",
					Code = "1-784",
					ISO = "VC "
				});
				countries.Add(new CountryCode
				{
					Country = "Samoa",
					Code = "685",
					ISO = "WS "
				});
				countries.Add(new CountryCode
				{
					Country = "San Marino",
					Code = "378",
					ISO = "SM "
				});
				countries.Add(new CountryCode
				{
					Country = "Sao Tome and Principe",
					Code = "239",
					ISO = "ST "
				});
				countries.Add(new CountryCode
				{
					Country = "Saudi Arabia",
					Code = "966",
					ISO = "SA "
				});
				countries.Add(new CountryCode
				{
					Country = "Senegal",
					Code = "221",
					ISO = "SN "
				});
				countries.Add(new CountryCode
				{
					Country = "Serbia",
					Code = "381",
					ISO = "RS "
				});
				countries.Add(new CountryCode
				{
					Country = "Seychelles",
					Code = "248",
					ISO = "SC "
				});
				countries.Add(new CountryCode
				{
					Country = "Sierra Leone",
					Code = "232",
					ISO = "SL "
				});
				countries.Add(new CountryCode
				{
					Country = "Singapore",
					Code = "65",
					ISO = "SG "
				});
				countries.Add(new CountryCode
				{
					Country = "Sint Maarten",
					Code = "1-721",
					ISO = "SX "
				});
				countries.Add(new CountryCode
				{
					Country = "Slovakia",
					Code = "421",
					ISO = "SK "
				});
				countries.Add(new CountryCode
				{
					Country = "Slovenia",
					Code = "386",
					ISO = "SI "
				});
				countries.Add(new CountryCode
				{
					Country = "Solomon Islands",
					Code = "677",
					ISO = "SB "
				});
				countries.Add(new CountryCode
				{
					Country = "Somalia",
					Code = "252",
					ISO = "SO "
				});
				countries.Add(new CountryCode
				{
					Country = "South Africa",
					Code = "27",
					ISO = "ZA "
				});
				countries.Add(new CountryCode
				{
					Country = "South Korea",
					Code = "82",
					ISO = "KR "
				});
				countries.Add(new CountryCode
				{
					Country = "South Sudan",
					Code = "211",
					ISO = "SS "
				});
				countries.Add(new CountryCode
				{
					Country = "Spain",
					Code = "34",
					ISO = "ES "
				});
				countries.Add(new CountryCode
				{
					Country = "Sri Lanka",
					Code = "94",
					ISO = "LK "
				});
				countries.Add(new CountryCode
				{
					Country = "Sudan",
					Code = "249",
					ISO = "SD "
				});
				countries.Add(new CountryCode
				{
					Country = "Suriname",
					Code = "597",
					ISO = "SR "
				});
				// Shares Code "47" with Norway, which comes earlier in insertion order.
				countries.Add(new CountryCode
				{
					Country = "Svalbard and Jan Mayen",
					Code = "47",
					ISO = "SJ "
				});
				countries.Add(new CountryCode
				{
					Country = "Swaziland",
					Code = "268",
					ISO = "SZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Sweden",
					Code = "46",
					ISO = "SE "
				});
				countries.Add(new CountryCode
				{
					Country = "Switzerland",
					Code = "41",
					ISO = "CH "
				});
				countries.Add(new CountryCode
				{
					Country = "Syria",
					Code = "963",
					ISO = "SY "
				});
				countries.Add(new CountryCode
				{
					Country = "Taiwan",
					Code = "886",
					ISO = "TW "
				});
				countries.Add(new CountryCode
				{
					Country = "Tajikistan",
					Code = "992",
					ISO = "TJ "
				});
				countries.Add(new CountryCode
				{
					Country = "Tanzania",
					Code = "255",
					ISO = "TZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Thailand",
					Code = "66",
					ISO = "TH "
				});
				countries.Add(new CountryCode
				{
					Country = "Togo",
					Code = "228",
					ISO = "TG "
				});
				countries.Add(new CountryCode
				{
					Country = "Tokelau",
					Code = "690",
					ISO = "TK "
				});
				countries.Add(new CountryCode
				{
					Country = "Tonga",
					Code = "676",
					ISO = "TO "
				});
				countries.Add(new CountryCode
				{
					Country = "Trinidad and Tobago",
					Code = "1-868",
					ISO = "TT "
				});
				countries.Add(new CountryCode
				{
					Country = "Tunisia",
					Code = "216",
					ISO = "TN "
				});
				countries.Add(new CountryCode
				{
					Country = "Turkey",
					Code = "90",
					ISO = "TR "
				});
				countries.Add(new CountryCode
				{
					Country = "Turkmenistan",
					Code = "993",
					ISO = "TM "
				});
				countries.Add(new CountryCode
				{
					Country = "Turks and Caicos Islands",
					Code = "1-649",
					ISO = "TC "
				});
				countries.Add(new CountryCode
				{
					Country = "Tuvalu",
					Code = "688",
					ISO = "TV "
				});
				countries.Add(new CountryCode
				{
					Country = "U.S. Virgin Islands",
					Code = "1-340",
					ISO = "VI "
				});
				countries.Add(new CountryCode
				{
					Country = "Uganda",
					Code = "256",
					ISO = "UG "
				});
				countries.Add(new CountryCode
				{
					Country = "Ukraine",
					Code = "380",
					ISO = "UA "
				});
				countries.Add(new CountryCode
				{
					Country = "United Arab Emirates",
					Code = "971",
					ISO = "AE "
				});
				countries.Add(new CountryCode
				{
					Country = "United Kingdom",
					Code = "44",
					ISO = "GB "
				});
				countries.Add(new CountryCode
				{
					Country = "United States",
					Code = "1",
					ISO = "US "
				});
				countries.Add(new CountryCode
				{
					Country = "Uruguay",
					Code = "598",
					ISO = "UY "
				});
				countries.Add(new CountryCode
				{
					Country = "Uzbekistan",
					Code = "998",
					ISO = "UZ "
				});
				countries.Add(new CountryCode
				{
					Country = "Vanuatu",
					Code = "678",
					ISO = "VU "
				});
				countries.Add(new CountryCode
				{
					Country = "Vatican",
					Code = "379",
					ISO = "VA "
				});
				countries.Add(new CountryCode
				{
					Country = "Venezuela",
					Code = "58",
					ISO = "VE "
				});
				countries.Add(new CountryCode
				{
					Country = "Vietnam",
					Code = "84",
					ISO = "VN "
				});
				countries.Add(new CountryCode
				{
					Country = "Wallis and Futuna",
					Code = "681",
					ISO = "WF "
				});
				countries.Add(new CountryCode
				{
					Country = "Western Sahara",
					Code = "212",
					ISO = "EH "
				});
				countries.Add(new CountryCode
				{
					Country = "Yemen",
					Code = "967",
					ISO = "YE "
				});
				countries.Add(new CountryCode
				{
					Country = "Zambia",
					Code = "260",
					ISO = "ZM "
				});
				countries.Add(new CountryCode
				{
					Country = "Zimbabwe",
					Code = "263",
					ISO = "ZW "
				});
				// The caller receives the only reference to this new collection, so it can replace
				// or edit it without affecting any other reader.
				return countries;
			}
		}
		/// <summary>
		/// Busy flag exposed through SetProperty. This class only ever sets it, to false, in the
		/// constructor.
		/// </summary>
		bool _isBusy;
		/// <summary>
		/// to set the busy status
		/// </summary>
		/// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
		public bool IsBusy
		{
			get { return _isBusy; }
			set { SetProperty(ref _isBusy, value); }
		}

		/// <summary>
		/// Last search text assigned. It is null until the first assignment.
		/// </summary>
		string _searchText;
		/// <summary>
		/// to set the searched string in list filtering
		/// </summary>
		/// <value>The search text.</value>
		public string SearchText
		{
			get { return _searchText; }
			set
			{
				// The new text is stored first, so the property already reports it before the list
				// is recomputed on the next line.
				SetProperty(ref _searchText, value);
				// Filtering runs on every assignment, even when the text is unchanged, and always
				// starts from the full list. Deleting characters therefore widens the results
				// again: "egy" gives only Egypt, then "eg" rebuilds from every entry and yields a
				// wider set that includes Egypt and Senegal.
				FilterNames(value);
			}
		}

		/// <summary>
		/// filter the data list with name
		/// </summary>
		/// <param name="filter">Filter.</param>
		public void FilterNames(string filter)
		{
			// Any exception raised while building the filtered list ends in the full list being
			// shown. The exception is not passed back to the SearchText setter.
			try
			{
				// Null, empty and whitespace-only text all mean no filter. Other text is used as
				// typed, without trimming, so " egy" with a leading space matches nothing because
				// no name contains a space right before "egy".
				if (string.IsNullOrWhiteSpace(filter) || filter?.Length == 0)
					CountriesList = AllCountryCodes;
				else
				{
					// Matches a case-insensitive substring of Country only: both sides are
					// lowercased with the current culture's ToLower, so "EG" and "eg" give the
					// same result, and typing ISO letters or Code digits matches by name alone.
					// Where keeps insertion order, so "virgin" yields British Virgin Islands
					// before U.S. Virgin Islands.
					CountriesList = new ObservableCollection<CountryCode>(AllCountryCodes.Where(c => c.Country.ToLower().Contains(filter.ToLower())));
				}
			}
			catch
			{
				// Reached if the query throws, for instance if an entry's Country were null,
				// because calling ToLower on null throws NullReferenceException. The view then
				// shows every entry.
				CountriesList = AllCountryCodes;
			}
		}


		/// <summary>
		/// Records the chosen entry and leaves the page. The argument is not checked, so a null
		/// coming from the command's cast is stored as null.
		/// </summary>
		public async Task SelectContry(CountryCode countryCode)
		{
            // This field is static, so it is shared by all instances and outlives this view model.
            // It is written before the pop, so the value is already in place when navigation
            // begins.
            SearchCountryPage.countryPhoneCode = countryCode;
			// Pops the top page off the stack passed to the constructor. The returned task
			// completes when the pop has finished, and the command lambda awaits it.
			await _navigation.PopAsync();
		}
	}
}
