/*
 * Hosts pages as tabs in a desktop and builds its top menu in code. When Tabs loads, it builds the
 * menu, asks the user for more isolated storage if free space is short, initializes the local
 * storage cache and then loads settings, offering a retry on failure. Menu items open pages
 * through Show, which goes through AddPage to add a titled tab and link this desktop to the page.
 * ShowModal and the Show overload with a callback hook the page's AcceptPage and CancelPage
 * actions to close the dialog or tab and then run the caller's continuation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Infragistics.Controls.Menus;
using CALTADEX.GUI;
using CALTADEX.Data;
using System.Windows.Markup;
using System.IO.IsolatedStorage;

namespace CALTADEX.Client
{
public partial class MDIDesktop:Page, IDesktop
{
	/// <summary>
	/// These fields are reassigned on every BuildMainMenu call, so they refer to the most recently
	/// built menu.
	/// </summary>
	private XamMenu MainMenu;
	private XamMenuItem OrdersMenu,PlanningMenu,SettingsMenu;

	#region Constructor

	public MDIDesktop()
	{
		InitializeComponent();

		// Setup waits for the Tabs control to load, since BuildMainMenu adds to Tabs.LeftItems.
		Tabs.Loaded+=delegate(object Sender,RoutedEventArgs Args)
		{			
			try
			{
				BuildMainMenu();

				using(IsolatedStorageFile IsoFile=IsolatedStorageFile.GetUserStoreForAssembly())
				{
					long StorageQuota=52428800;

					// When free space falls below StorageQuota, the request is the current quota
					// plus twice StorageQuota; with a Quota of 1,000,000 bytes that asks for
					// 105,857,600.
					if(IsoFile.AvailableFreeSpace<StorageQuota)
					{
						long NewQuota=IsoFile.Quota+StorageQuota*2;
						// The dialog is only queued on the dispatcher, so InitDb below runs before
						// the user answers it; the completion action does nothing.
						Deployment.Current.Dispatcher.BeginInvoke(delegate()
						{
							IncreaseQuota Page=new IncreaseQuota();
							Page.NewQuota=NewQuota;
							ShowModal(this,Page,delegate(){});
						});
					}
			
					Storage.StorageCache.InitDb();
				}
			}
			catch(Exception ExceptionObject)
			{
			}

			// Any exception from the menu, the quota check or the cache setup is caught and
			// dropped above, and settings still load.
			LoadSettings();
		};
	}

	#endregion

	#region Events.Handlers

	/// <summary>
	/// Each call builds another menu and adds it to Tabs.LeftItems.
	/// </summary>
	void MainMenu_Loaded(object sender, RoutedEventArgs e)
	{
		BuildMainMenu();
	}

	void MDIDesktop_Loaded(object sender, RoutedEventArgs e)
	{
		BuildMainMenu();
	}

	#endregion

	#region Private.Methods

	void LoadSettings()
	{
		// Load reports through a callback; a non-null exception is shown on the UI thread with
		// LoadSettings as the completion action, so loading starts again when that action runs.
		Storage.Settings.Load(delegate(Exception Ex)
		{
			Dispatcher.BeginInvoke(delegate()
			{
				if(Ex!=null)
					CALTADEX.GUI.Desktop.ShowException(this,Ex,delegate(){LoadSettings();});
			});
		});
	}

	void BuildMainMenu()
	{
		MainMenu=new XamMenu();
		MainMenu.MenuOrientation=System.Windows.Controls.Orientation.Horizontal;
		MainMenu.ExpandOnHover=true;
		MainMenu.Style=Application.Current.Resources["XamMenuDesktop"] as Style;

		// Each submenu field must be assigned and added before its Build method runs, because
		// those methods add items to the field or hook its clicks.
		OrdersMenu=new XamMenuItem();
		OrdersMenu.Header=Localization.Localize("Orders");
		OrdersMenu.SubmenuPreferredLocation=MenuItemPosition.TopMost;
		MainMenu.Items.Add(OrdersMenu);

		BuildOrdersMenu();

		PlanningMenu=new XamMenuItem();
		PlanningMenu.Header=Localization.Localize("Planning");
		MainMenu.Items.Add(PlanningMenu);

		BuildPlanningMenu();

		SettingsMenu=new XamMenuItem();
		SettingsMenu.Header=Localization.Localize("Settings");
		MainMenu.Items.Add(SettingsMenu);

		BuildSettingsMenu();

		Tabs.LeftItems.Add(MainMenu);
	}

	void OrdersMenu_Click(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Every click creates a new page instance and opens it through Show with no primary page; the
	/// separator splits the vehicle items from the rest.
	/// </summary>
	void BuildSettingsMenu()
	{
		XamMenuItem mi;
		Image im;
		XamMenuSeparator sep;
		
		mi=new XamMenuItem();
		mi.Header=Localization.Localize("Vehicles");
		im=new Image();
		im.Source=Application.Current.Resources["Vehicle"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.Vehicles());
		};
		SettingsMenu.Items.Add(mi);

		mi=new XamMenuItem();
		mi.Header=Localization.Localize("VehiclesImport");
		im=new Image();
		im.Source=Application.Current.Resources["Import"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.ImportTemplates());
		};
		SettingsMenu.Items.Add(mi);

		sep=new XamMenuSeparator();
		SettingsMenu.Items.Add(sep);

		mi=new XamMenuItem();
		mi.Header=Localization.Localize("ServiceAreas");
		im=new Image();
		im.Source=Application.Current.Resources["Area"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.ServiceAreas());
		};
		SettingsMenu.Items.Add(mi);

		mi=new XamMenuItem();
		mi.Header=Localization.Localize("JamAreas");
		im=new Image();
		im.Source=Application.Current.Resources["Area"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.JamAreas());
		};
		SettingsMenu.Items.Add(mi);

		mi=new XamMenuItem();
		mi.Header=Localization.Localize("Settings");
		im=new Image();
		im.Source=Application.Current.Resources["Settings"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.SettingsForm());
		};
		SettingsMenu.Items.Add(mi);
	}

	/// <summary>
	/// Planning has no submenu; clicking the top-level item itself opens a new
	/// DeliveryPlanningForm2.
	/// </summary>
	void BuildPlanningMenu()
	{
		PlanningMenu.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null, new Storage.DeliveryPlanningForm2());
		};
	}

	void BuildOrdersMenu()
	{
		XamMenuItem mi;
		Image im;
		XamMenuSeparator sep;
		
		mi=new XamMenuItem();
		mi.Header=Localization.Localize("Orders");
		im=new Image();
		im.Source=Application.Current.Resources["DeliveryOrder"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.DeliveryOrdersEx());
		};
		OrdersMenu.Items.Add(mi);
		
		sep=new XamMenuSeparator();
		OrdersMenu.Items.Add(sep);
		
		mi=new XamMenuItem();
		mi.Header=Localization.Localize("DeliveryOrdersImport");
		im=new Image();
		im.Source=Application.Current.Resources["Import"] as ImageSource;
		mi.Icon=im;
		mi.Click+=delegate(object Sender,EventArgs Args)
		{
			Show(null,new Storage.ImportOrders());
		};
		OrdersMenu.Items.Add(mi);
	}

	/// <summary>
	/// A NavigationPage gets its localized Title as the tab header; any other element falls back to
	/// ToString().
	/// </summary>
	void AddPage(UIElement PrimaryPage,UIElement Page)
	{
		NavigationPage p=Page as NavigationPage;
		if(p==null)
			Tabs.SetHeaderText(Page,Page.ToString());
		else
			Tabs.SetHeaderText(Page,Localization.Localize(p.Title));

		Tabs.AddPage(PrimaryPage,Page);
		CALTADEX.GUI.Desktop.SetCurrentDesktop(Page,this);
	}

	void RemovePage(UIElement Page)
	{
		Tabs.RemovePage(Page);
	}

	#endregion

	#region IDesktop.Members

	public void ShowException(UIElement PrimaryPage, Exception Exception, Action OnComplete)
	{
		// Shows the full exception text, stack trace included, then runs OnComplete when one is
		// given.
		MessageBox.Show(Exception.ToString());
		if(OnComplete!=null)
			OnComplete();
	}

	public void ShowModal(UIElement PrimaryPage, UIElement Page, Action OnComplete)
	{
		PageChildWindow CW=new PageChildWindow();
		CW.DataContext=Page;

		// The window is sized to this desktop's ActualWidth and ActualHeight less 100 only when it
		// has a parent; for example, 1280x800 gives a 1180x700 window.
		if(Parent!=null)
		{
			CW.Width=ActualWidth-100;
			CW.Height=ActualHeight-100;
		}

		// Accept and Cancel on the hosted page set DialogResult, and the Closed handler runs
		// OnComplete only when it is true, so a cancel skips the callback.
		AcceptPage.Set(Page,delegate()
		{
			CW.DialogResult=true;
		});

		CancelPage.Set(Page,delegate()
		{
			CW.DialogResult=false;
		});

		CW.Closed+=delegate(object Sender,EventArgs Args)
		{
			if(CW.DialogResult==true)
				if(OnComplete!=null)
					OnComplete();
		};

		CW.Show();
	}

	public void Show(UIElement PrimaryPage, UIElement Page)
	{
		AddPage(PrimaryPage,Page);
	}

	/// <summary>
	/// Like Show, but PrimaryPage is ignored and the page is added with a null primary page.
	/// </summary>
	public void ShowOnTop(UIElement PrimaryPage, UIElement Page)
	{
		AddPage(null,Page);
	}

	public void Show(UIElement PrimaryPage,UIElement Page,Action OnComplete)
	{
		// Accepting the page closes its tab first and then runs OnComplete; cancel is not hooked
		// here.
		AcceptPage.Set(Page,delegate()
		{
			RemovePage(Page);
			if(OnComplete!=null)
				OnComplete();
		});

		AddPage(PrimaryPage,Page);
	}

	public void Close(UIElement Page)
	{
		RemovePage(Page);
	}

	#endregion

	#region Base.Overrides

	protected override void OnNavigatedTo(NavigationEventArgs e) 
	{
	}

	#endregion

	/// <summary>
	/// Opens the same planning form as the Planning menu item.
	/// </summary>
	private void HyperlinkButton_Click_1(object sender, RoutedEventArgs e)
	{
		Show(null, new Storage.DeliveryPlanningForm2());
	}
}
}
