/*
 * Code-behind for the main window: it reads a distance and a speed from two text boxes, checks
 * them, and shows the driving time in whole hours and minutes in a message box. When the window
 * loads, it fills info labels with the time, the culture and the language, and it picks unit
 * labels and default inputs from the current culture's LCID. All text shown to the user comes from
 * resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Threading;

namespace DCalcWPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        // Calculate the driving time between start and end, at the average speed
        private void calculateButton_Click(object sender, RoutedEventArgs e)
        {   
            int kilometers, kilometersPerHour;
            int hours, minutes;
            bool ok;

            try
            {
                // Non-numeric, empty or out-of-range text makes Convert.ToInt32 throw, so it lands
                // in the catch below.
                kilometers = Convert.ToInt32(distanceText.Text);
                ok = (kilometers >= 0);
                // A negative distance is turned into an exception so it shares the same error
                // message and refocus path. Zero is accepted.
                if (!ok) throw new Exception();
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(Properties.Resources.resIsNotValidDistance, distanceText.Text), Properties.Resources.resError, MessageBoxButton.OK, MessageBoxImage.Error);
                distanceText.Focus();
                return;
            }

            try
            {
                kilometersPerHour = Convert.ToInt32(speedText.Text);
                ok = (kilometersPerHour > 0);
                // The speed must be above zero because it is the divisor below.
                if (!ok) throw new Exception();
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(Properties.Resources.resIsNotValidSpeed, speedText.Text), Properties.Resources.resError, MessageBoxButton.OK, MessageBoxImage.Error);
                speedText.Focus();
                return;
            }
            
            // The division is integer division and works in any unit. For example, 100 and 55 give
            // 1 hour with a remainder of 45.
            hours = kilometers / kilometersPerHour;
            // The remainder is scaled to minutes and truncated: 60*45/55 = 2700/55 = 49.
            minutes = ((60 * (kilometers % kilometersPerHour)) / kilometersPerHour);

            MessageBox.Show(String.Format(Properties.Resources.resAverageDrivingTime,
                Convert.ToString(hours),
                Convert.ToString(minutes)),
                Properties.Resources.resDrivingTime, 
                MessageBoxButton.OK, MessageBoxImage.Information);
        }
        // Exit application
        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        // Show application descriprion
        private void miHelp_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Properties.Resources.resAppDescription, Properties.Resources.resAbout, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        // Load window content
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int FIX_FINE = 500;
            // "C" formats the amount in the current culture's currency style.
            speedingFine.Content = FIX_FINE.ToString("C");
            currentTime.Content = DateTime.Now.ToString();
            currentLocale.Content = CultureInfo.CurrentCulture.NativeName;
            currentLanguage.Content = Properties.Resources.resLanguage;

            // Only en-US gets the miles labels. Every other culture falls to the default branch.
            switch (Thread.CurrentThread.CurrentCulture.LCID)
            {
                case 1033:      // English-US
                    distanceLabel.Content = Properties.Resources.resInMiles;
                    speedLabel.Content = Properties.Resources.resMph;
                    distanceText.Text = "100";
                    speedText.Text = "55";
                    break;
                default:        // Spanish-Spain, Spanish-Argentina, and other languages
                    distanceLabel.Content = Properties.Resources.resInKms;
                    speedLabel.Content = Properties.Resources.resKmpH;
                    distanceText.Text = "120";
                    speedText.Text = "100";
                    break;
            }
        }

    }
}
