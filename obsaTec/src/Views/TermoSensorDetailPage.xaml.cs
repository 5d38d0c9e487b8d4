namespace obsaTec.Views {
    ///<summary>
    ///TermoSensorDetailPage
    ///</summary>
    public partial class TermoSensorDetailPage : BasicObsaTecPage {
        public TermoSensorDetailPage() {
            // Builds the page's controls from its XAML markup before any named element is used.
            InitializeComponent();
        }
    }
}
