using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutUsPage : ContentPage
    {
        public AboutUsPage()
        {
            // InitializeComponent has to run first because it creates the labels assigned below.
            InitializeComponent();
            // Any direction other than LeftToRight takes the Arabic branch.
            if(CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture )==UXDivers.Grial.LayoutDirection.LeftToRight)
            {
                this.WhoweText.Text = "draritra was founded by Sam Carter in 2009.The company deals mainly with the distribution for major accounts, where we supply businesses with our industrial construction, and garage equipment and tools.";
                // The year is read once, when the text is set, and is not updated later.
                this.versionLbL.Text = "© " + System.DateTime.Now.Year + " draritra";
                this.versionNumLbL.Text = "Version " + VersionTracking.CurrentVersion;
            }else
            {
                this.WhoweText.Text = "تأسست نجمة الأدوات من قبل سام كارتر في عام 2009. تتعامل الشركة بشكل رئيسي مع توزيع الحسابات الرئيسية ، حيث نقوم بتزويد الشركات بالبناء الصناعي ، وأدوات المرآب.";
                this.versionLbL.Text = "© " + System.DateTime.Now.Year + " draritra";
                this.versionNumLbL.Text = "إصدار " + VersionTracking.CurrentVersion;
            }
        }

        /// <summary>
        /// Returning true marks the press as handled, so the default pop does not happen. Instead a
        /// new NavigationPage around HomePage becomes the root.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            return true;
        }

        /// <summary>
        /// Calling this after the current culture changes rewrites all three labels to match the
        /// new direction.
        /// </summary>
        public void SwapDirection()
        {
            if (CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.LeftToRight)
            {
                this.WhoweText.Text = "draritra was founded by Sam Carter in 2009.The company deals mainly with the distribution for major accounts, where we supply businesses with our industrial construction, and garage equipment and tools.";
                this.versionLbL.Text = "© " + System.DateTime.Now.Year + " draritra";
                this.versionNumLbL.Text = "Version " + VersionTracking.CurrentVersion;
            }
            else
            {
                this.WhoweText.Text = "تأسست نجمة الأدوات من قبل سام كارتر في عام 2009. تتعامل الشركة بشكل رئيسي مع توزيع الحسابات الرئيسية ، حيث نقوم بتزويد الشركات بالبناء الصناعي ، وأدوات المرآب.";
                this.versionLbL.Text = "© " + System.DateTime.Now.Year + " draritra";
                this.versionNumLbL.Text = "إصدار " + VersionTracking.CurrentVersion;
            }
        }
    }
}
