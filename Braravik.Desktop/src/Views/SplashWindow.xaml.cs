/*
 * Shows a splash window whose bindings resolve against itself, exposing the executing assembly's
 * version.
 */
using System;
using System.Reflection;
using System.Windows;

namespace Braravik.Desktop.Views;

public partial class SplashWindow : Window
{
    public string AppVersion => $"Version {Assembly.GetExecutingAssembly().GetName().Version}";
    public SplashWindow()
    {
        InitializeComponent();
        this.DataContext = this;
    }
}
