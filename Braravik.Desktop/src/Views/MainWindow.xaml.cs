/*
 * Defines a borderless main window that stays in the system tray until Exit is chosen there.
 * Closing only hides the window. It shows or hides the login overlay as
 * LoginViewModel.IsAuthenticated changes, and starts the tab view models' async initialization
 * after each login. It draws its own title bar, with drag, double-click maximize and
 * restore-on-drag, plus a settings overlay backed by ISettingsService. A Win32 message hook sizes
 * the maximized window to the monitor's work area. OnStateChanged swaps the outer border's margin,
 * corners and shadow to match.
 */
using System;
using System.Windows.Controls;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Microsoft.Extensions.DependencyInjection;
using Application = System.Windows.Application;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Braravik.Desktop.Views;

public partial class MainWindow : Window
{
    private bool _tabsInitialized;
    /// <summary>
    /// Time of the previous left click for OnTitleBarDoubleClick; its default of DateTime.MinValue
    /// means a first click can never count as a double click.
    /// </summary>
    private DateTime _lastClick;
    /// <summary>
    /// Where the left button went down, in window coordinates; OnTitleBarMouseMove measures its
    /// drag threshold from here.
    /// </summary>
    private System.Windows.Point _dragStartPoint;
    private bool _isDragging;
    /// <summary>
    /// Bound through DataContext = this; shows the executing assembly's version.
    /// </summary>
    public string AppVersion => $"Version {Assembly.GetExecutingAssembly().GetName().Version}";
    /// <summary>
    /// One shared shadow instance, put on Shell while the window is not maximized and removed when
    /// it is.
    /// </summary>
    private readonly DropShadowEffect _shadowEffect = new()
    {
        BlurRadius = 12,
        ShadowDepth = 1,
        Opacity = 0.15,
        RenderingBias = System.Windows.Media.Effects.RenderingBias.Performance
    };
    public MainWindow()
    {
        InitializeComponent();

        // Makes XAML bindings such as AppVersion resolve against the window itself.
        this.DataContext = this;

        Loaded += OnLoaded;
        // This handler runs from inside base.OnSourceInitialized in the override below, so the
        // message hook is added before the tray icon exists.
        SourceInitialized += OnSourceInitialized;
        StateChanged += OnStateChanged;
    }
    private System.Windows.Forms.NotifyIcon _trayIcon;
    
    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);

        // The icon file must exist under Img next to the executable; the Icon constructor throws
        // otherwise.
        _trayIcon = new System.Windows.Forms.NotifyIcon
        {
            Icon    = new System.Drawing.Icon(System.IO.Path.Combine(AppContext.BaseDirectory, "Img", "braravik-icon-32.ico")),
            Visible = true,
            Text    = "Braravik Windows Client"
        };

        // ShowInTaskbar and Show come first because OnClosing both hid the window and took it off
        // the taskbar; setting Normal then undoes a minimized state.
        _trayIcon.DoubleClick += (_, __) =>
        {
            ShowInTaskbar = true;
            Show();
            WindowState = WindowState.Normal;
            Activate();
        };

        _trayIcon.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
        _trayIcon.ContextMenuStrip.Items.Add("Open", null, (_, __) =>
        {
            ShowInTaskbar = true;
            Show();
            WindowState = WindowState.Normal;
            Activate();
        });
        // The only path shown that ends the process, since closing the window is cancelled in
        // OnClosing.
        _trayIcon.ContextMenuStrip.Items.Add("Exit", null, (_, __) =>
        {
            _trayIcon.Visible = false;
            Application.Current.Shutdown();
        });
    }

    /// <summary>
    /// Every close request, including the title-bar close button through OnClose, ends here and
    /// hides the window to the tray instead.
    /// </summary>
    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        e.Cancel = true; // Stop actual window close
        Hide();          // Hide main window
        ShowInTaskbar = false; // Remove from taskbar

        _trayIcon.ShowBalloonTip(
            2000,
            "Braravik Windows Client",
            "Still running in the background.",
            System.Windows.Forms.ToolTipIcon.Info
        );
    }

/// <summary>
/// Runs once the window has loaded; it syncs the overlay, the theme toggle and the logo with
/// current state.
/// </summary>
private void OnLoaded(object sender, RoutedEventArgs e)
{
    var vm = App.AppHost.Services
        .GetRequiredService<ViewModels.LoginViewModel>();

    // The handler stays attached for the window's lifetime, so every later login or logout flips
    // the overlay and tab setup.
    vm.PropertyChanged += (_, args) =>
    {
        if (args.PropertyName == nameof(vm.IsAuthenticated))
            UpdateAuthVisibility(vm.IsAuthenticated);
    };

    UpdateAuthVisibility(vm.IsAuthenticated);
    
    // If this changes IsChecked, the Checked or Unchecked handler runs, applying and saving the
    // theme that is already active.
    if (DarkToggle != null)
        DarkToggle.IsChecked = App.IsDarkMode;
    
    try
    {
        var logoPath = System.IO.Path.Combine(AppContext.BaseDirectory, "Img", "Braravik.png");

        // A missing file or any load error leaves LogoImage.Source unset, so the text logo stays.
        if (File.Exists(logoPath))
        {
            var bmp = new System.Windows.Media.Imaging.BitmapImage(new Uri(logoPath));
            LogoImage.Source = bmp; // hides text automatically via DataTrigger
        }
    }
    catch
    {
        // silently fail to text fallback
    }
}
/// <summary>
/// Reloads the Download or History tab's data each time that tab is selected; other tabs are
/// ignored.
/// </summary>
private void OnTabChanged(object sender, SelectionChangedEventArgs e)
{
    // SelectionChanged bubbles up from lists and combo boxes inside the tabs, so only events
    // raised by the TabControl itself pass.
    if (e.Source is not System.Windows.Controls.TabControl tc ||
        tc.SelectedItem is not System.Windows.Controls.TabItem ti)
        return;

    // Matches on the header text; a header that is not a string becomes null and matches no case.
    switch (ti.Header as string)
    {
        case "Download":
            if (DownloadTab.DataContext is ViewModels.DownloadTabViewModel dlVm)
            {
                _=dlVm.LoadDocumentsAsync();
            }
            break;

        case "History":
            if (HistoryTab.DataContext is ViewModels.UploadHistoryViewModel hvm)
                _=hvm.RefreshAsync();
            break;
    }
}
    /// <summary>
    /// Disables and dims Shell and shows the login overlay when signed out. Each time it is called
    /// with true, it starts InitializeAsync again on the Upload, Automation and Download view
    /// models without awaiting them.
    /// </summary>
    private void UpdateAuthVisibility(bool isAuthenticated)
    {
        Shell.IsEnabled = isAuthenticated;
        Shell.Opacity = isAuthenticated ? 1.0 : 0.6;
        LoginOverlay.Visibility = isAuthenticated ? Visibility.Collapsed : Visibility.Visible;

        // Initialize tabs after a successful login
        if (isAuthenticated)
        {
            if (UploadTab.DataContext is ViewModels.UploadTabViewModel uploadVm)
                _=uploadVm.InitializeAsync();          // fire-and-forget OK here

            if (AutomationTab.DataContext is ViewModels.AutomationTabViewModel automationVm)
                _=  automationVm.InitializeAsync();    // fire-and-forget OK here

            // Pre-populate the Download tab as well
           if (DownloadTab.DataContext is ViewModels.DownloadTabViewModel dlVm)
                _=dlVm.InitializeAsync();
               _tabsInitialized = true;
        }
    }
    /// <summary>
    /// Ends the session on the service, then clears stored tokens, then clears the Upload tab and
    /// shows the login overlay.
    /// </summary>
    private async void OnLogout(object sender, RoutedEventArgs e)
    {
        var auth = App.AppHost.Services.GetRequiredService<Services.IAuthService>();
        var store = App.AppHost.Services.GetRequiredService<Storage.ITokenStore>();
        // Both awaits finish before the UI changes, so the overlay appears only after tokens are
        // cleared.
        await auth.LogoutAsync();
        await store.ClearAsync();
        // Reset Upload tab so next login starts clean
        if (UploadTab.DataContext is ViewModels.UploadTabViewModel uploadVm)
            uploadVm.Reset();
        _tabsInitialized = false;
        UpdateAuthVisibility(false);
    }
    
    /// <summary>
    /// Applies the theme at once, then saves the choice; OnDarkUnchecked does the same for the
    /// light theme.
    /// </summary>
    private async void OnDarkChecked(object sender, RoutedEventArgs e)
    {
        App.ApplyTheme(true);
         await Storage.ThemeSettingsStore.SaveThemeAsync(true);
    }
    
    private async void OnDarkUnchecked(object sender, RoutedEventArgs e)
    {
        App.ApplyTheme(false);
        await Storage.ThemeSettingsStore.SaveThemeAsync(false);
    }
    
    /// <summary>
    /// Hides the overlay without saving; edits left in the controls are replaced when
    /// OnOpenSettings next reloads them.
    /// </summary>
    private void OnCancelSettings(object sender, RoutedEventArgs e)
        => SettingsOverlay.Visibility = Visibility.Collapsed;

    /// <summary>
    /// Fills the settings controls from the stored settings on each open; null folders show as
    /// empty text.
    /// </summary>
    private async void OnOpenSettings(object sender, RoutedEventArgs e)
    {
        var settings = App.AppHost.Services
            .GetRequiredService<Services.ISettingsService>();
        var appSettings = await settings.GetAsync();
        RemoveAfterUploadCheckBox.IsChecked = appSettings.RemoveAfterUpload;
        DefaultFolderBox.Text = appSettings.DefaultDocumentFolder ?? string.Empty;
        AutoDownloadCheckBox.IsChecked = appSettings.AutoDownload;
        AutoDownloadFolder.Text = appSettings.DefaultDownloadFolder ?? string.Empty;

        SettingsOverlay.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// Reloads the stored settings and overwrites only these four fields, so other settings keep
    /// their saved values.
    /// </summary>
    private async void OnSaveSettings(object sender, RoutedEventArgs e)
    {
        var settings = App.AppHost.Services
            .GetRequiredService<Services.ISettingsService>();
        var appSettings = await settings.GetAsync();
        // An unchecked or indeterminate box saves as false.
        appSettings.RemoveAfterUpload = RemoveAfterUploadCheckBox.IsChecked ?? false;
        // Blank or whitespace-only text is stored as null rather than an empty path.
        appSettings.DefaultDocumentFolder = string.IsNullOrWhiteSpace(DefaultFolderBox.Text)
            ? null : DefaultFolderBox.Text;
        appSettings.AutoDownload = AutoDownloadCheckBox.IsChecked ?? false;
        appSettings.DefaultDownloadFolder = string.IsNullOrWhiteSpace(AutoDownloadFolder.Text)
            ? null
            : AutoDownloadFolder.Text;
        await settings.SaveAsync(appSettings);
        SettingsOverlay.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Puts the chosen path in the text box only; nothing is saved until OnSaveSettings.
    /// </summary>
    private void OnBrowseFolder(object sender, RoutedEventArgs e)
    {
        var dlg = new System.Windows.Forms.FolderBrowserDialog
        {
            Description = "Select the default document folder"
        };
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            DefaultFolderBox.Text = dlg.SelectedPath;
    }
    
    private void OnMinimize(object sender, RoutedEventArgs e)
        => WindowState = WindowState.Minimized;

    private void OnMaximize(object sender, RoutedEventArgs e)
        => WindowState = WindowState == WindowState.Maximized
            ? WindowState.Normal
            : WindowState.Maximized;
    private void OnClose(object sender, RoutedEventArgs e) => Close();
    /// <summary>
    /// Hooks window messages so WndProc can set the maximized size and position.
    /// </summary>
    private void OnSourceInitialized(object? sender, EventArgs e)
    {
        var helper = new System.Windows.Interop.WindowInteropHelper(this);
        var source = System.Windows.Interop.HwndSource.FromHwnd(helper.Handle);
        source?.AddHook(WndProc);
    }
    /// <summary>
    /// Maximized: 6-unit margin, square corners, no border or shadow. Normal: 12-unit margin,
    /// 10-unit corners, 1-unit border and the shared shadow.
    /// </summary>
    private void OnStateChanged(object? sender, EventArgs e)
    {
        bool isMaximized = WindowState == WindowState.Maximized;

        // Fill the screen edge-to-edge when maximised, restore chrome when normal
        Shell.Margin          = isMaximized ? new Thickness(6)   : new Thickness(12);
        Shell.CornerRadius    = isMaximized ? new CornerRadius(0) : new CornerRadius(10);
        Shell.BorderThickness = isMaximized ? new Thickness(0)    : new Thickness(1);
        Shell.Effect          = isMaximized ? null                 : _shadowEffect;
    }
    private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        if (msg == 0x0024)  // WM_GETMINMAXINFO
        {
            WmGetMinMaxInfo(hwnd, lParam);
            // Marks the message handled, so the zero returned below becomes its result.
            handled = true;
        }
        return IntPtr.Zero;
    }
    
    
    
    
    
    
    
    
    /// <summary>
    /// Records a possible drag start; a second click toggles maximize through ClickCount.
    /// </summary>
    private void OnTitleBarMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        if (e.ChangedButton != System.Windows.Input.MouseButton.Left) return;
        _dragStartPoint = e.GetPosition(this);
        _isDragging = false;

        if (e.ClickCount == 2)
        {
            WindowState = WindowState == WindowState.Maximized
                ? WindowState.Normal
                : WindowState.Maximized;
        }
    }

    /// <summary>
    /// Starts a window drag once the pointer has moved from the press point, restoring a maximized
    /// window first.
    /// </summary>
    private void OnTitleBarMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
    {
        if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed) return;

        var pos = e.GetPosition(this);
        var dx  = Math.Abs(pos.X - _dragStartPoint.X);
        var dy  = Math.Abs(pos.Y - _dragStartPoint.Y);
        // Dragging starts once either axis moves 5 units or more; after that _isDragging skips the
        // check for later moves.
        if (!_isDragging && ((dx < 5) && (dy < 5))) return;

        _isDragging = true;

        // If maximised, restore and reposition so cursor stays on the title bar
        if (WindowState == WindowState.Maximized)
        {
            // The cursor and the work area come in device pixels; Left, Top, Width and Height take
            // device-independent units, so both are divided by the display's scale.
            var dpi      = System.Windows.Media.VisualTreeHelper.GetDpi(this);
            var cursorX  = PointToScreen(e.GetPosition(this)).X / dpi.DpiScaleX;
            var bounds   = System.Windows.Forms.Screen.FromHandle(
                               new System.Windows.Interop.WindowInteropHelper(this).Handle
                           ).WorkingArea;

            // The restored window is 80% of the work area. For example, a 1920 by 1040 work area
            // at 100% scale gives 1536 by 832.
            var restW   = bounds.Width  / dpi.DpiScaleX * 0.8;
            var restH   = bounds.Height / dpi.DpiScaleY * 0.8;
            // Centers the window on the cursor but keeps it from starting left of the work area.
            // For example, a cursor at x 100 gives 100 - 768, so Left is clamped to 0.
            var newLeft = Math.Max(bounds.Left / dpi.DpiScaleX, cursorX - restW / 2);
            // The window is placed a sixth of the leftover height below the top. For example,
            // (1040 - 832) / 6 ≈ 35 units.
            var newTop  = bounds.Top / dpi.DpiScaleY + (bounds.Height / dpi.DpiScaleY - restH) / 6;

            // The state is set to Normal before the bounds, so the new Left, Top, Width and Height
            // act as the restored size.
            WindowState = WindowState.Normal;
            Left   = newLeft;
            Top    = newTop;
            Width  = restW;
            Height = restH;
        }

        // Reached only with the left button pressed, since the method returns early otherwise.
        DragMove();
    }

    /// <summary>
    /// Double-click toggles maximize. Otherwise, while maximized, it moves the window by the
    /// cursor's relative position before DragMove.
    /// </summary>
    private void OnTitleBarDrag(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        if (e.ClickCount == 2)
        {
            WindowState = WindowState == WindowState.Maximized
                ? WindowState.Normal
                : WindowState.Maximized;
            return;
        }
        
        
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            if (WindowState == WindowState.Maximized)
            {
                // The cursor's relative position is taken before UpdateLayout, while ActualWidth
                // and ActualHeight still belong to the current layout.
                var mousePos = e.GetPosition(this);
                var relativeX = mousePos.X / ActualWidth;   // proportional position
                var relativeY = mousePos.Y / ActualHeight;
                
                UpdateLayout();

                // Reposition so the cursor stays roughly under the same point on screen
                var screen = System.Windows.Forms.Screen.FromHandle(
                    new System.Windows.Interop.WindowInteropHelper(this).Handle);
                

                // The work area's leftover width and height are split by the cursor's relative
                // position. For example, a relative X of 0.5 and 300 units left over gives Left =
                // area left + 150.
                Left = screen.WorkingArea.Left + (screen.WorkingArea.Width  - ActualWidth)  * relativeX;
                Top  = screen.WorkingArea.Top  + (screen.WorkingArea.Height - ActualHeight ) * relativeY;
            }

            DragMove();
        }
    }

    /// <summary>
    /// Detects a double click by timing two left clicks rather than using ClickCount.
    /// </summary>
    private void OnTitleBarDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
{
    if (e.ChangedButton != MouseButton.Left) return;

    var now = DateTime.Now;
    // Clicks under 350 ms apart toggle. For example, clicks at 0 and 300 ms toggle; a third at 500
    // ms only records its time.
    if ((now - _lastClick).TotalMilliseconds < 350)
    {
        ToggleMaximize();
        _lastClick = DateTime.MinValue; // prevent triple-click triggering
    }
    else
    {
        _lastClick = now;
    }
}

    private void ToggleMaximize()
    {
        WindowState = WindowState == WindowState.Maximized
            ? WindowState.Normal
            : WindowState.Maximized;
    }
    
   
    
    
    
    
    
    
    
    // Win32 imports
    [DllImport("user32.dll")] private static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);
    [DllImport("user32.dll")] private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int dwFlags);
    /// <summary>
    /// Makes MonitorFromWindow return the nearest monitor when the window lies on none.
    /// </summary>
    private const int MONITOR_DEFAULTTONEAREST = 2;

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    private class MONITORINFO
    {
        /// <summary>
        /// GetMonitorInfo requires cbSize to hold the structure's size before the call.
        /// </summary>
        public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));
        public RECT rcMonitor, rcWork;
        public int dwFlags;
    }

    private struct MINMAXINFO
    {
        public POINT ptReserved, ptMaxSize, ptMaxPosition, ptMinTrackSize, ptMaxTrackSize;
    }

    private struct POINT  { public int X, Y; }

    private struct RECT   { public int Left, Top, Right, Bottom; }

    /// <summary>
    /// Rewrites the maximize size and position in the MINMAXINFO at lParam so a maximized
    /// borderless window fills the work area and not the whole monitor.
    /// </summary>
    private void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
    {
        var mmi = Marshal.PtrToStructure<MINMAXINFO>(lParam);
        var monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

        if (monitor != IntPtr.Zero)
        {
            var info = new MONITORINFO();
            GetMonitorInfo(monitor, info);

            // Use the work area (excludes taskbar) for maximised bounds
            var work    = info.rcWork;
            var monitorArea = info.rcMonitor;

            // The position is relative to the monitor's own origin. For example, a 1920 by 1080
            // monitor with a 60-pixel taskbar on the left gives position (60, 0) and size 1860 by
            // 1080.
            mmi.ptMaxPosition.X = Math.Abs(work.Left - monitorArea.Left);
            mmi.ptMaxPosition.Y = Math.Abs(work.Top  - monitorArea.Top);
            mmi.ptMaxSize.X     = Math.Abs(work.Right  - work.Left);
            mmi.ptMaxSize.Y     = Math.Abs(work.Bottom - work.Top);
        }

        // Copies the changed structure back into the buffer that Windows passed.
        Marshal.StructureToPtr(mmi, lParam, true);
    }
    /// <summary>
    /// Same as OnBrowseFolder, but fills the download folder box.
    /// </summary>
    private void OnBrowseDownloadFolder(object sender, RoutedEventArgs e)
    {
        var dlg = new System.Windows.Forms.FolderBrowserDialog
        {
            Description = "Select the default download folder"
        };
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            AutoDownloadFolder.Text = dlg.SelectedPath;
    }
}
