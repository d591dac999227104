using CommunityToolkit.Mvvm.ComponentModel;

namespace Braravik.Desktop.ViewModels
{
    /// <summary>
    /// Change notification for the view models: SetProperty returns whether the value changed.
    /// </summary>
    public class BaseViewModel : ObservableObject
    {
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }
    }
}
