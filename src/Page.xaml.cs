/*
 * Hosts the calculator view. The constructor sets a prefilled AnnuityData as the DataContext, and
 * DoCalc reruns its ReCalc so that the bound schedule and totals refresh.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace AnnuityCalc
{
    public partial class Page : UserControl
    {
        private AnnuityData Data
        {
            set; get;
        }

        public Page()
        {
            InitializeComponent();
            Data = new AnnuityData() { Summ = 600000, PeriodsCount = 60, RateString = "16" };
            this.DataContext = Data;
            RunButton.Focus();
        }

        private void DoCalc(object sender, RoutedEventArgs e)
        {
            Data.ReCalc();
        }

    }
}
