using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using Braravik.Desktop.Services;
using Braravik.Desktop.ViewModels;

namespace Braravik.Desktop.Views.Tabs;

public partial class DownloadTabView : UserControl
{
	public DownloadTabView() {
		InitializeComponent();
		// The view model is taken from the service container, not created here.
		DataContext = App.AppHost.Services.GetRequiredService<DownloadTabViewModel>();
	}
}
