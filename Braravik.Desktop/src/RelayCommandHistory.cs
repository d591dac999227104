/*
 * Wraps delegates as a WPF ICommand; CanExecuteChanged forwards to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own input events instead of
 * on explicit raises.
 */
using System;
using System.Windows.Input;

public class RelayCommandHistory : ICommand
{
    private readonly Action<object> _execute;
    private readonly Func<object, bool>? _canExecute;

    public event EventHandler? CanExecuteChanged
    {
        add => CommandManager.RequerySuggested += value;
        remove => CommandManager.RequerySuggested -= value;
    }

    /// <summary>
    /// Parameterless delegates are adapted to the object-taking form; a null canExecute leaves
    /// _canExecute null, which CanExecute reads as always enabled.
    /// </summary>
    public RelayCommandHistory(Action execute, Func<bool>? canExecute = null)
    {
        _execute = _ => execute();
        if (canExecute != null)
            _canExecute = _ => canExecute();
    }

    public RelayCommandHistory(Action<object> execute, Func<object, bool>? canExecute = null)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    public bool CanExecute(object? parameter) => _canExecute?.Invoke(parameter) ?? true;
    public void Execute(object? parameter) => _execute(parameter);
}
