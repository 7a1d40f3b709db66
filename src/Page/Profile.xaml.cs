/*
 * Defines a tabbed page whose content is loaded from its build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaNor.Page
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : TabbedPage
    {
        public Profile()
        {
            InitializeComponent();
        }
    }
}
