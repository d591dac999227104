/*
 * Minimal ICommand that runs a parameterless action and ignores the command parameter; CanExecute
 * is true unless a predicate is supplied, and nothing in the class raises CanExecuteChanged.
 */
using System.Windows.Input;

namespace Braravik.Desktop.ViewModels
{
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool>? _canExecute;

        public RelayCommand(Action execute, Func<bool>? canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler? CanExecuteChanged;

        public bool CanExecute(object? parameter) =>
            _canExecute?.Invoke() ?? true;

        public void Execute(object? parameter) => _execute();
    }

}
