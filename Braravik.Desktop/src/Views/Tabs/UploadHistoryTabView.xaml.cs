/*
 * Upload-history tab that builds its XAML and binds to the UploadHistoryViewModel taken from the
 * app's service container.
 */
using Braravik.Desktop.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;

namespace Braravik.Desktop.Views.Tabs;

public partial class UploadHistoryTabView : UserControl
{
	public UploadHistoryTabView() {
		InitializeComponent();
		DataContext = App.AppHost.Services.GetRequiredService<UploadHistoryViewModel>();
	}
}
