/*
 * Holds the bindable state of one file in an upload list: its full path, a display name derived
 * from it, a status text starting at "Pending", a message, and uploaded and uploading flags. Each
 * settable property stores its value through SetProperty.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Braravik.Desktop.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Braravik.Desktop.ViewModels
{
    public class UploadFileModel : BaseViewModel
    {
        private string _path = "";
        public string Path
        {
            get => _path;
            set => SetProperty(ref _path, value);
        }

        /// <summary>
        /// Inside this class, Path names the property, hence the qualified System.IO.Path; the
        /// result is the part after the last directory separator, or an empty string for the
        /// initial empty path.
        /// </summary>
        public string FileName =>
            System.IO.Path.GetFileName(Path);

        private string _status = "Pending";
        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        private string _message = "";
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value);
        }

        private bool _isUploaded = false;
        public bool IsUploaded
        {
            get => _isUploaded;
            set => SetProperty(ref _isUploaded, value);
        }

        private bool _isUploading = false;
        public bool IsUploading
        {
            get => _isUploading;
            set => SetProperty(ref _isUploading, value);
        }
    }
}
