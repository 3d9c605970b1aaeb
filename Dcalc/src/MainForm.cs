/*
 * A Windows Forms calculator that estimates driving time from a distance and an average speed.
 * Main reads an optional "-lang:<culture>" argument to set the thread's UI culture before running
 * the form, and a specific culture also sets the formatting culture. When the form loads, it
 * creates the ResourceManager that the About and Calculate handlers use for every message, so
 * those handlers rely on Load having run first. Load also picks miles or kilometre labels and
 * default values from the culture's LCID.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Dcalc
{
	/// <summary>
	/// The MainForm of the Dcalc application.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Null until MainForm_Load assigns it; both click handlers read it.
		/// </summary>
		private System.Resources.ResourceManager	rm ;
		private System.Windows.Forms.MainMenu		mainMenu;
		private System.Windows.Forms.MenuItem fileMenu;
		private System.Windows.Forms.MenuItem exitMenu;
		private System.Windows.Forms.GroupBox		distanceGroup;
		private System.Windows.Forms.TextBox		distanceText;
		private System.Windows.Forms.Label			distanceLabel;
		private System.Windows.Forms.Button			calculateButton;
		private System.Windows.Forms.GroupBox		speedGroup;
		private System.Windows.Forms.Label			speedLabel;
		private System.Windows.Forms.TextBox		speedText;
		private System.Windows.Forms.Label			speedingFileLabel;
		private System.Windows.Forms.StatusBar		statusBar;
		private System.Windows.Forms.Label			currentTimeLabel;
		private System.Windows.Forms.Label			currentLocaleLabel;
		private System.Windows.Forms.Label			currentLanguageLabel;
		private System.Windows.Forms.Label			currentLanguage;
		private System.Windows.Forms.Label			currentLocale;
		private System.Windows.Forms.Label			speedingFine;
		private System.Windows.Forms.Label			currentTime;
		private System.Windows.Forms.MenuItem		helpMenu;
		private System.Windows.Forms.MenuItem		aboutMenu;
		private System.Windows.Forms.ToolTip		toolTip;
		private System.ComponentModel.IContainer	components;

		public MainForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support; don't alter
		/// its contents with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
			this.fileMenu = new System.Windows.Forms.MenuItem();
			this.exitMenu = new System.Windows.Forms.MenuItem();
			this.helpMenu = new System.Windows.Forms.MenuItem();
			this.aboutMenu = new System.Windows.Forms.MenuItem();
			this.distanceGroup = new System.Windows.Forms.GroupBox();
			this.distanceLabel = new System.Windows.Forms.Label();
			this.distanceText = new System.Windows.Forms.TextBox();
			this.calculateButton = new System.Windows.Forms.Button();
			this.speedGroup = new System.Windows.Forms.GroupBox();
			this.speedLabel = new System.Windows.Forms.Label();
			this.speedText = new System.Windows.Forms.TextBox();
			this.speedingFileLabel = new System.Windows.Forms.Label();
			this.currentTimeLabel = new System.Windows.Forms.Label();
			this.currentLocaleLabel = new System.Windows.Forms.Label();
			this.currentLanguageLabel = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.currentLanguage = new System.Windows.Forms.Label();
			this.currentLocale = new System.Windows.Forms.Label();
			this.speedingFine = new System.Windows.Forms.Label();
			this.currentTime = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.distanceGroup.SuspendLayout();
			this.speedGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.fileMenu,
			this.helpMenu});
			resources.ApplyResources(this.mainMenu, "mainMenu");
			// 
			// fileMenu
			// 
			resources.ApplyResources(this.fileMenu, "fileMenu");
			this.fileMenu.Index = 0;
			this.fileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.exitMenu});
			// 
			// exitMenu
			// 
			resources.ApplyResources(this.exitMenu, "exitMenu");
			this.exitMenu.Index = 0;
			this.exitMenu.Click += new System.EventHandler(this.exitMenu_Click);
			// 
			// helpMenu
			// 
			resources.ApplyResources(this.helpMenu, "helpMenu");
			this.helpMenu.Index = 1;
			this.helpMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.aboutMenu});
			// 
			// aboutMenu
			// 
			resources.ApplyResources(this.aboutMenu, "aboutMenu");
			this.aboutMenu.Index = 0;
			this.aboutMenu.Click += new System.EventHandler(this.aboutMenu_Click);
			// 
			// distanceGroup
			// 
			this.distanceGroup.AccessibleDescription = null;
			this.distanceGroup.AccessibleName = null;
			resources.ApplyResources(this.distanceGroup, "distanceGroup");
			this.distanceGroup.BackgroundImage = null;
			this.distanceGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.distanceLabel,
			this.distanceText});
			this.distanceGroup.Font = null;
			this.distanceGroup.Name = "distanceGroup";
			this.distanceGroup.TabStop = false;
			this.toolTip.SetToolTip(this.distanceGroup, resources.GetString("distanceGroup.ToolTip"));
			// 
			// distanceLabel
			// 
			this.distanceLabel.AccessibleDescription = null;
			this.distanceLabel.AccessibleName = null;
			resources.ApplyResources(this.distanceLabel, "distanceLabel");
			this.distanceLabel.Font = null;
			this.distanceLabel.Name = "distanceLabel";
			this.toolTip.SetToolTip(this.distanceLabel, resources.GetString("distanceLabel.ToolTip"));
			// 
			// distanceText
			// 
			this.distanceText.AccessibleDescription = null;
			this.distanceText.AccessibleName = null;
			resources.ApplyResources(this.distanceText, "distanceText");
			this.distanceText.BackgroundImage = null;
			this.distanceText.Font = null;
			this.distanceText.Name = "distanceText";
			this.toolTip.SetToolTip(this.distanceText, resources.GetString("distanceText.ToolTip"));
			// 
			// calculateButton
			// 
			this.calculateButton.AccessibleDescription = null;
			this.calculateButton.AccessibleName = null;
			resources.ApplyResources(this.calculateButton, "calculateButton");
			this.calculateButton.BackgroundImage = null;
			this.calculateButton.Font = null;
			this.calculateButton.Name = "calculateButton";
			this.toolTip.SetToolTip(this.calculateButton, resources.GetString("calculateButton.ToolTip"));
			this.calculateButton.Click += new System.EventHandler(this.calculateButton_Click);
			// 
			// speedGroup
			// 
			this.speedGroup.AccessibleDescription = null;
			this.speedGroup.AccessibleName = null;
			resources.ApplyResources(this.speedGroup, "speedGroup");
			this.speedGroup.BackgroundImage = null;
			this.speedGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.speedLabel,
			this.speedText});
			this.speedGroup.Font = null;
			this.speedGroup.Name = "speedGroup";
			this.speedGroup.TabStop = false;
			this.toolTip.SetToolTip(this.speedGroup, resources.GetString("speedGroup.ToolTip"));
			// 
			// speedLabel
			// 
			this.speedLabel.AccessibleDescription = null;
			this.speedLabel.AccessibleName = null;
			resources.ApplyResources(this.speedLabel, "speedLabel");
			this.speedLabel.Font = null;
			this.speedLabel.Name = "speedLabel";
			this.toolTip.SetToolTip(this.speedLabel, resources.GetString("speedLabel.ToolTip"));
			// 
			// speedText
			// 
			this.speedText.AccessibleDescription = null;
			this.speedText.AccessibleName = null;
			resources.ApplyResources(this.speedText, "speedText");
			this.speedText.BackgroundImage = null;
			this.speedText.Font = null;
			this.speedText.Name = "speedText";
			this.toolTip.SetToolTip(this.speedText, resources.GetString("speedText.ToolTip"));
			// 
			// speedingFileLabel
			// 
			this.speedingFileLabel.AccessibleDescription = null;
			this.speedingFileLabel.AccessibleName = null;
			resources.ApplyResources(this.speedingFileLabel, "speedingFileLabel");
			this.speedingFileLabel.Font = null;
			this.speedingFileLabel.Name = "speedingFileLabel";
			this.toolTip.SetToolTip(this.speedingFileLabel, resources.GetString("speedingFileLabel.ToolTip"));
			// 
			// currentTimeLabel
			// 
			this.currentTimeLabel.AccessibleDescription = null;
			this.currentTimeLabel.AccessibleName = null;
			resources.ApplyResources(this.currentTimeLabel, "currentTimeLabel");
			this.currentTimeLabel.Font = null;
			this.currentTimeLabel.Name = "currentTimeLabel";
			this.toolTip.SetToolTip(this.currentTimeLabel, resources.GetString("currentTimeLabel.ToolTip"));
			// 
			// currentLocaleLabel
			// 
			this.currentLocaleLabel.AccessibleDescription = null;
			this.currentLocaleLabel.AccessibleName = null;
			resources.ApplyResources(this.currentLocaleLabel, "currentLocaleLabel");
			this.currentLocaleLabel.Font = null;
			this.currentLocaleLabel.Name = "currentLocaleLabel";
			this.toolTip.SetToolTip(this.currentLocaleLabel, resources.GetString("currentLocaleLabel.ToolTip"));
			// 
			// currentLanguageLabel
			// 
			this.currentLanguageLabel.AccessibleDescription = null;
			this.currentLanguageLabel.AccessibleName = null;
			resources.ApplyResources(this.currentLanguageLabel, "currentLanguageLabel");
			this.currentLanguageLabel.Font = null;
			this.currentLanguageLabel.Name = "currentLanguageLabel";
			this.toolTip.SetToolTip(this.currentLanguageLabel, resources.GetString("currentLanguageLabel.ToolTip"));
			// 
			// statusBar
			// 
			this.statusBar.AccessibleDescription = null;
			this.statusBar.AccessibleName = null;
			resources.ApplyResources(this.statusBar, "statusBar");
			this.statusBar.BackgroundImage = null;
			this.statusBar.Font = null;
			this.statusBar.Name = "statusBar";
			this.toolTip.SetToolTip(this.statusBar, resources.GetString("statusBar.ToolTip"));
			// 
			// currentLanguage
			// 
			this.currentLanguage.AccessibleDescription = null;
			this.currentLanguage.AccessibleName = null;
			resources.ApplyResources(this.currentLanguage, "currentLanguage");
			this.currentLanguage.Font = null;
			this.currentLanguage.Name = "currentLanguage";
			this.toolTip.SetToolTip(this.currentLanguage, resources.GetString("currentLanguage.ToolTip"));
			// 
			// currentLocale
			// 
			this.currentLocale.AccessibleDescription = null;
			this.currentLocale.AccessibleName = null;
			resources.ApplyResources(this.currentLocale, "currentLocale");
			this.currentLocale.Font = null;
			this.currentLocale.Name = "currentLocale";
			this.toolTip.SetToolTip(this.currentLocale, resources.GetString("currentLocale.ToolTip"));
			// 
			// speedingFine
			// 
			this.speedingFine.AccessibleDescription = null;
			this.speedingFine.AccessibleName = null;
			resources.ApplyResources(this.speedingFine, "speedingFine");
			this.speedingFine.Font = null;
			this.speedingFine.Name = "speedingFine";
			this.toolTip.SetToolTip(this.speedingFine, resources.GetString("speedingFine.ToolTip"));
			// 
			// currentTime
			// 
			this.currentTime.AccessibleDescription = null;
			this.currentTime.AccessibleName = null;
			resources.ApplyResources(this.currentTime, "currentTime");
			this.currentTime.Font = null;
			this.currentTime.Name = "currentTime";
			this.toolTip.SetToolTip(this.currentTime, resources.GetString("currentTime.ToolTip"));
			// 
			// MainForm
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackgroundImage = null;
			this.Controls.Add(this.currentTime);
			this.Controls.Add(this.speedingFine);
			this.Controls.Add(this.currentLocale);
			this.Controls.Add(this.currentLanguage);
			this.Controls.Add(this.currentLanguageLabel);
			this.Controls.Add(this.currentLocaleLabel);
			this.Controls.Add(this.currentTimeLabel);
			this.Controls.Add(this.speedingFileLabel);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.speedGroup);
			this.Controls.Add(this.calculateButton);
			this.Controls.Add(this.distanceGroup);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.distanceGroup.ResumeLayout(false);
			this.distanceGroup.PerformLayout();
			this.speedGroup.ResumeLayout(false);
			this.speedGroup.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
			
		}

		/// <summary>
		/// Main entry point.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			bool	bLang = false ;
			
			// Set the current UI culture specified by the -lang param
			if  (args.Length > 0)
			{
				for  (int ii = 0 ;  ii < args.Length ;  ii ++)
				{
					string	sLang = args[ii] ;

					// A result of 0 means the argument starts with "-lang:", and Remove(0, 6)
					// strips exactly those six characters, so "-lang:de-DE" becomes "de-DE".
					int n = sLang.IndexOf("-lang:") ;
					if  (n == 0)
					{
						sLang = sLang.Remove(0, 6) ;

						// A bare "-lang:" still sets the flag, so the fallback below is skipped
						// and the thread keeps its default UI culture. Only the first -lang
						// argument is used because of the break.
						if  (sLang != "")
						{
							// create a CultureInfo class with the specified language
							CultureInfo	ciLang = new CultureInfo(sLang) ;
							// set this as the current UI language for the application
							Thread.CurrentThread.CurrentUICulture = ciLang ;
							// a specific culture also sets the formatting culture
							if  (!ciLang.IsNeutralCulture)
								Thread.CurrentThread.CurrentCulture = ciLang;
						}

						// set the flag to indicate that the language parameter has been set
						bLang = true;

						// break out of the for loop
						break;
					}
				}
			}

			// With no -lang argument, the UI culture is matched to the current formatting culture.
			if(!bLang)
				Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentCulture;

			Application.Run(new MainForm());
		}

		/// <summary>
		/// Loads the resources.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e)
		{
			// Strings are looked up under the base name "Dcalc.Resource" in this assembly and
			// resolved against CurrentUICulture.
			rm = new ResourceManager("Dcalc.Resource", this.GetType().Assembly);
			int	fine = 500;
			// "C" formats 500 with the current culture's currency symbol and layout.
			speedingFine.Text		= fine.ToString("C");
			currentTime.Text		= DateTime.Now.ToString();
			currentLocale.Text		= CultureInfo.CurrentCulture.NativeName;
			currentLanguage.Text	= rm.GetString("Language");

			// Only a culture with LCID 1033 gets the miles defaults. Every other culture gets
			// kilometres.
			if (Application.CurrentCulture.LCID == 1033)
			{
				distanceLabel.Text = rm.GetString("in miles");
				speedLabel.Text    = rm.GetString("mph");
				distanceText.Text  = "100";
				speedText.Text     = "55";
			}
			else
			{
				distanceLabel.Text = rm.GetString("in kilometres");
				speedLabel.Text    = rm.GetString("km/h");
				distanceText.Text  = "120";
				speedText.Text     = "100";
			}
		}

		private void exitMenu_Click(object sender, System.EventArgs e)
		{
			Application.Exit() ;
		}

		private void aboutMenu_Click(object sender, System.EventArgs e)
		{
			// The resource keys are the English texts themselves.
			MessageBox.Show(rm.GetString("Dcalc is a multilingual application that calculates the average driving time"), 
				            rm.GetString("About Dcalc"),
				            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Estimate driving time.
		/// </summary>
		private void calculateButton_Click(object sender, System.EventArgs e)
		{
			int		distance, speed;

			// Verify distance parameter
			try
			{
				// Convert.ToInt32 throws on non-numeric or out-of-range text. Throwing on a
				// negative value sends every bad input to the same message. Zero is accepted.
				distance = Convert.ToInt32(distanceText.Text);
				if  (distance < 0)
					throw new Exception() ;
			}
			catch (Exception)
			{
				MessageBox.Show(string.Format(rm.GetString("{0} is not a valid distance!"), distanceText.Text), 
					            rm.GetString("Error"),
					            MessageBoxButtons.OK, MessageBoxIcon.Hand);
				// Focus goes back to the bad field, and the return skips the speed check.
				distanceText.Focus() ;
				return;
			}
			
			// Verify speed parameter
			try
			{
				speed = Convert.ToInt32(speedText.Text);
				// Zero is rejected as well because speed is the divisor below.
				if  (speed <= 0)
					throw new Exception() ;
			}
			catch (Exception)
			{
				MessageBox.Show(string.Format(rm.GetString("{0} is not a valid speed!"), speedText.Text), 
					            rm.GetString("Error"),
					            MessageBoxButtons.OK, MessageBoxIcon.Hand);
				speedText.Focus();
				return;
			}

			// Integer division truncates. For 100 and 55: hours = 1, the remainder is 45, and 45 *
			// 60 / 55 = 49 minutes, with the fraction dropped.
			int	hours	= distance / speed;
			int	minutes	= (distance % speed) * 60 / speed;

			MessageBox.Show(string.Format(rm.GetString("The avarage driving time is {0} hours and {1} minutes."),
				                          Convert.ToString(hours), Convert.ToString(minutes)),
				            rm.GetString("Driving time"),
				            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
