using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Autodesk.Intent.Utils
{
    /// <summary>
    /// Saves a form's position (and size, unless LocationOnly) in the registry when it closes and
    /// puts it back when it loads again, under RegistryBasePath\&lt;form name&gt;.
    /// </summary>
    public class PersistWindowState
    {
        private readonly Form _Form;

        /// <summary>
        /// Full name of the registry key the window states go under; set by
        /// Settings.SetProductId. While it is null nothing is saved or restored.
        /// </summary>
        public static string RegistryBasePath { get; set; }

        /// <summary>
        /// Keep only the location; the size stays as the form sets it.
        /// </summary>
        public bool LocationOnly { get; set; }

        public PersistWindowState(Form form)
        {
            _Form = form;
            form.Load += OnLoad;
            form.FormClosing += OnFormClosing;
        }

        private string KeyName
        {
            get
            {
                if (RegistryBasePath == null)
                    return null;
                string name = string.IsNullOrEmpty(_Form.Name) ? _Form.GetType().Name : _Form.Name;
                return RegistryBasePath + "\\" + name;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {
            string key = KeyName;
            if (key == null)
                return;
            object left = Registry.GetValue(key, "Left", null);
            object top = Registry.GetValue(key, "Top", null);
            if (!(left is int) || !(top is int))
                return;
            Rectangle bounds = new Rectangle((int)left, (int)top, _Form.Width, _Form.Height);
            if (!LocationOnly)
            {
                bounds.Width = Registry.GetValue(key, "Width", bounds.Width) as int? ?? bounds.Width;
                bounds.Height = Registry.GetValue(key, "Height", bounds.Height) as int? ?? bounds.Height;
            }
            // A position saved on a screen that is gone is not restored.
            if (!Array.Exists(Screen.AllScreens, s => s.WorkingArea.IntersectsWith(bounds)))
                return;
            _Form.StartPosition = FormStartPosition.Manual;
            if (LocationOnly)
                _Form.Location = bounds.Location;
            else
                _Form.Bounds = bounds;
            if (!LocationOnly && Registry.GetValue(key, "Maximized", 0) as int? == 1)
                _Form.WindowState = FormWindowState.Maximized;
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            string key = KeyName;
            if (key == null || e.Cancel)
                return;
            Rectangle bounds = _Form.WindowState == FormWindowState.Normal ? _Form.Bounds : _Form.RestoreBounds;
            Registry.SetValue(key, "Left", bounds.Left, RegistryValueKind.DWord);
            Registry.SetValue(key, "Top", bounds.Top, RegistryValueKind.DWord);
            if (!LocationOnly)
            {
                Registry.SetValue(key, "Width", bounds.Width, RegistryValueKind.DWord);
                Registry.SetValue(key, "Height", bounds.Height, RegistryValueKind.DWord);
                Registry.SetValue(key, "Maximized", _Form.WindowState == FormWindowState.Maximized ? 1 : 0, RegistryValueKind.DWord);
            }
        }
    }
}
