using Microsoft.Extensions.DependencyInjection;
using System.Windows;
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

		// "All users" is offered to the roles the Upload tab admits, as the role stands after each
		// sign-in.
		var login = App.AppHost.Services.GetRequiredService<LoginViewModel>();
		var upload = App.AppHost.Services.GetRequiredService<UploadTabViewModel>();
		login.PropertyChanged += (_, args) => {
			if (args.PropertyName == nameof(LoginViewModel.IsAuthenticated))
				AllUsersCheckBox.Visibility = login.IsAuthenticated && upload.ShowAllUser ? Visibility.Visible : Visibility.Collapsed;
		};
	}
}
