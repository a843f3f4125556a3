/*
 * Supplies a fixed, hard-coded list of client names and logo image file names for a customers
 * screen, together with the current cart size. The constructor fills both at once. A culture
 * change rebuilds the same list, since none of its content depends on the language.
 */
using System.Collections.Generic;
using System.Globalization;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    public class OurCustomerViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the list LoadData builds. Each rebuild assigns a brand new list rather than
        /// editing this one.
        /// </summary>
        private List<Customer> _ourCustomers;
        private int _cartitemCount;

        /// <summary>
        /// Unlike the order view model, this one loads in its constructor, so OurCustomers is
        /// already set when a page binds to it. LoadData sets CartitemCount too, so the assignment
        /// just before it is overwritten with the same count.
        /// </summary>
        public OurCustomerViewModel() : base(true)
        {
            CartitemCount = App.myCartList.Count;
            LoadData();
        }

        public List<Customer> OurCustomers
        {
            get { return _ourCustomers; }
            set { SetProperty(ref _ourCustomers, value); }
        }

        public int CartitemCount
        {
            get { return _cartitemCount; }
            set { SetProperty(ref _cartitemCount, value); }
        }

        /// <summary>
        /// Both branches call LoadData, so the direction check does not change the outcome. The
        /// rebuild refreshes CartitemCount and reassigns names that carry no per-culture text.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == LayoutDirection.LeftToRight)
            {
                LoadData();
            }
            else
            {
                LoadData();
            }
        }

        /// <summary>
        /// Rebuilds the whole list on every call. The entries are literals, so the displayed
        /// sequence is exactly the sequence written here, and no service or network is involved.
        /// </summary>
        private void LoadData()
        {
            // The cart count is read again from App.myCartList here, so a culture change also
            // picks up items added to the cart since construction.
            CartitemCount = App.myCartList.Count;
            var customers = new List<Customer>()
            {
                new Customer
                {
                    // IconName is a bare file name, not a path, and extensions vary between png,
                    // jpg and jpeg, so each must match its image file exactly. Several entries
                    // reuse the same file.
                    Name = "Sample Client 01",
                    IconName = "mcv.png"
                },
                new Customer
                {
                    Name = "Sample Client 02",
                    IconName = "kastour.png"
                },
                new Customer
                {
                    Name = "Sample Client 03",
                    IconName = "ghabour.png"
                },
                new Customer
                {
                    Name = "Sample Client 04",
                    IconName = "itamco.png"
                },
                new Customer
                {
                    Name = "Sample Client 05",
                    IconName = "gm.png"
                },
                new Customer
                {
                    Name = "Sample Client 06",
                    IconName = "nissan.png"
                },
                 new Customer
                {
                    Name = "Sample Client 07",
                    IconName = "bmw.jpg"
                },
                 new Customer
                {
                    Name = "Sample Client 08",
                    IconName = "mercedes.jpg"
                },
                 new Customer
                {
                    Name = "Sample Client 09",
                    IconName = "audi.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 10",
                    IconName = "reftrac.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 11",
                    IconName = "egyptair.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 12",
                    IconName = "nozha.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 13",
                    IconName = "oct.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 14",
                    IconName = "shell.jpeg"
                },
                new Customer
                {
                    Name = "Sample Client 15",
                    IconName = "abaza.png"
                },
                new Customer
                {
                    Name = "Sample Client 16",
                    IconName = "mis.png"
                },
                 new Customer
                {
                    Name = "Sample Client 17",
                    IconName = "olc.png"
                },
                 new Customer
                {
                    Name = "Sample Client 18",
                    IconName = "amir.png"
                },
                new Customer
                {
                    Name = "Sample Client 19",
                    IconName = "gawhara.png"
                },
                new Customer
                {
                    Name = "Sample Client 20",
                    IconName = "lecico.png"
                },
                new Customer
                {
                    Name = "Sample Client 21",
                    IconName = "elsewedy.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 22",
                    IconName = "kiriazi.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 23",
                    IconName = "alamya.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 24",
                    IconName = "sala.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 25",
                    IconName = "elaraby.jpeg"
                },
                new Customer
                {
                    Name = "Sample Client 26",
                    IconName = "elaraby.jpeg"
                },
                new Customer
                {
                    Name = "Sample Client 27",
                    IconName = "elaraby.jpeg"
                },
                new Customer
                {
                    Name = "Sample Client 28",
                    IconName = "elaraby.jpeg"
                },
                new Customer
                {
                    Name = "Sample Client 29",
                    IconName = "nozom.png"
                },
                new Customer
                {
                    Name = "Sample Client 30",
                    IconName = "egytec.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 31",
                    IconName = "miraco.jpg"
                },
                 new Customer
                {
                    Name = "Sample Client 32",
                    IconName = "elswedy.png"
                },
                new Customer
                {
                    Name = "Sample Client 33",
                    IconName = "OrascomCon.png"
                },
                new Customer
                {
                    Name = "Sample Client 34",
                    IconName = "abnaa.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 35",
                    IconName = "hassan.jpg"
                },
                 new Customer
                {
                    Name = "Sample Client 36",
                    IconName = "hassan.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 37",
                    IconName = "dawlyamia.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 38",
                    IconName = "marasem.png"
                },
                new Customer
                {
                    Name = "Sample Client 39",
                    IconName = "redsea.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 40",
                    IconName = "egic.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 41",
                    IconName = "siac.png"
                },
                new Customer
                {
                    Name = "Sample Client 42",
                    IconName = "futtaim.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 43",
                    IconName = "kharafi.png"
                },
                  new Customer
                {
                    Name = "Sample Client 44",
                    IconName = "redin.png"
                },
                new Customer
                {
                    Name = "Sample Client 45",
                    IconName = "detac.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 46",
                    IconName = "mqawlon.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 47",
                    IconName = "batin.png"
                },
                new Customer
                {
                    Name = "Sample Client 48",
                    IconName = "batin.png"
                },
                new Customer
                {
                    Name = "Sample Client 49",
                    IconName = "othmaco.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 50",
                    IconName = "dsd.png"
                },
                new Customer
                {
                    Name = "Sample Client 51",
                    IconName = "master.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 52",
                    IconName = "roots.png"
                },
                new Customer
                {
                    Name = "Sample Client 53",
                    IconName = "asf.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 54",
                    IconName = "siag.jpg"
                },
                  new Customer
                {
                    Name = "Sample Client 55",
                    IconName = "borg.png"
                },
                new Customer
                {
                    Name = "Sample Client 56",
                    IconName = "zamil.png"
                },
                new Customer
                {
                    Name = "Sample Client 57",
                    IconName = "arco.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 58",
                    IconName = "asf.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 59",
                    IconName = "eec.png"
                },
                new Customer
                {
                    Name = "Sample Client 60",
                    IconName = "eecgalva.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 61",
                    IconName = "nsf.png"
                },
                new Customer
                {
                    Name = "Sample Client 62",
                    IconName = "helal.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 63",
                    IconName = "beshay.png"
                },
                new Customer
                {
                    Name = "Sample Client 64",
                    IconName = "beshay.png"
                },
                new Customer
                {
                    Name = "Sample Client 65",
                    IconName = "beshay.png"
                },
                new Customer
                {
                    Name = "Sample Client 66",
                    IconName = "marakby.png"
                },
                new Customer
                {
                    Name = "Sample Client 67",
                    IconName = "ezz.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 68",
                    IconName = "ader.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 69",
                    IconName = "saqr.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 70",
                    IconName = "betrogas.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 71",
                    IconName = "bla3em.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 72",
                    IconName = "khalda.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 73",
                    IconName = "ageba.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 74",
                    IconName = "thales.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 75",
                    IconName = "skkhaded.jpg"
                },
                 new Customer
                {
                    Name = "Sample Client 76",
                    IconName = "vinci.png"
                },
                 new Customer
                {
                    Name = "Sample Client 77",
                    IconName = "colas.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 73",
                    IconName = "ageba.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 69",
                    IconName = "saqr.jpg"
                },
                new Customer
                {
                    Name = "Sample Client 70",
                    IconName = "betrogas.jpg"
                }
            };
            // Assigning through the property rather than the field lets SetProperty notify
            // bindings that the list changed.
            OurCustomers = customers;
        }
    }

    /// <summary>
    /// Plain name and image pair for one list entry. It raises no change notifications, so changes
    /// only show when OurCustomers is reassigned.
    /// </summary>
    public class Customer
    {
        public string IconName { get; set; }
        public string Name { get; set; }
    }
}
