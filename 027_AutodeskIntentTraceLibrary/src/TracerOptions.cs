/*
 * Holds the tracer's display and log-location options, each kept in the current user's registry
 * under a key built from the Settings root and version plus a "Tracer" subkey. Each option reads
 * its registry value lazily on first access and caches it, while every assignment updates the
 * cache and writes straight through to the registry. Boolean options parse the string form the
 * registry returns back into a bool. Two small event-argument types carry trace depth and rule
 * number, or a file name.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.ComponentModel;

namespace Autodesk.Intent.TraceLibrary
{
    [Serializable]
    public class TracerOptions
    {
        #region Constants

        public const string LogFileSignature = "' Intent Tracer Log File.";
        public const string FileNamePrefix = "Trace_";
        public const int MaxTraceFiles = 100;
        /// <summary>
        /// 1024 * 1024 * 1024 = 1,073,741,824 bytes; the L suffix makes the product a long.
        /// </summary>
        public const long MaxTotalSize = 1024L * 1024 * 1024;

        #endregion

        #region Trace Options Properties

        public TracerOption<bool> WriteTimestamp { get; private set; }

        public TracerOption<bool> WriteIndent { get; private set; }

        public TracerOption<bool> WriteRuleName { get; private set; }

        public TracerOption<bool> WriteArguments { get; private set; }

        public TracerOption<bool> WriteReturnValue { get; private set; }

        public TracerOption<string> LogFileLocation { get; private set; }

        #endregion

        public TracerOptions()
        {
            WriteTimestamp = new TracerOptionBool ("WriteTimeStamp", true);
            WriteIndent = new TracerOptionBool ("WriteIndent", true);
            WriteRuleName = new TracerOptionBool ("WriteRuleName", true);
            WriteArguments = new TracerOptionBool ("WriteArguments", false);
            WriteReturnValue = new TracerOptionBool ("WriteReturnValue", false);
            LogFileLocation = new TracerOptionString ("LogFileLocation", Settings.GetFolderPath(FolderType.installLog));
        }

        /// <summary>
        /// Each reset assigns through the Value setter, so every default is written back to the
        /// registry, not just cached.
        /// </summary>
        public void ResetToDefault()
        {
            WriteTimestamp.ResetToDefault();
            WriteIndent.ResetToDefault();
            WriteRuleName.ResetToDefault();
            WriteArguments.ResetToDefault();
            WriteReturnValue.ResetToDefault();
            LogFileLocation.ResetToDefault();
        }
    }

    public class TraceInformationEventArgs : EventArgs
    {
        readonly int _Depth;
        public int Depth
        {
            get
            {
                return _Depth;
            }
        }

        readonly long _RuleNo;
        public long RuleNo
        {
            get
            {
                return _RuleNo;
            }
        }

        public TraceInformationEventArgs(int depth, long ruleNo)
        {
            _Depth = depth;
            _RuleNo = ruleNo;
        }
    }

    public class FileInformationEventArgs : EventArgs
    {
        public string FileName { get; private set; }
        public FileInformationEventArgs(string fileName)
        {
            FileName = fileName;
        }
    }

    /// <summary>
    /// Base for a named option with a default; subclasses can override how the raw registry value
    /// is interpreted.
    /// </summary>
    [Serializable]
    public abstract class TracerOption<T>
    {
        string Name { get; set; }
        public T DefaultValue { get; set; }

        protected TracerOption(string optionName, T defaultValue)
        {
            Name = optionName;
            DefaultValue = defaultValue;
        }

        public void ResetToDefault()
        {
            Value = DefaultValue;
        }

        /// <summary>
        /// Marks whether _Value has been loaded or assigned, so the registry is read at most once
        /// per instance unless a value is set.
        /// </summary>
        bool _HasValue;
        object _Value;
        public T Value
        {
            get
            {
                if (! _HasValue)
                {
                    _Value = ReadRegistryValue();
                    _HasValue = true;
                }
                // The cached object is unboxed to T on every read, so whatever ReadRegistryValue
                // returned must already be a T.
                return (T) _Value;
            }
            set
            {
                _Value = value;
                _HasValue = true;
                SetRegistryValue(value);
            }
        }

        /// <summary>
        /// Static fields in a generic class are separate per closed type, so
        /// TracerOption&lt;bool&gt; and TracerOption&lt;string&gt; each build and cache their own
        /// copy of this path.
        /// </summary>
        static string _RegistryPath;
        static string RegistryPath
        {
            get
            {
                if (string.IsNullOrEmpty(_RegistryPath))
                {
                    // Starts from the hive name (HKEY_CURRENT_USER) so Registry.GetValue and
                    // SetValue can take the full key path.
                    string path = Registry.CurrentUser.Name;
                    path = Path.Combine(path, Settings.RegistryRoot);
                    path = Path.Combine(path, Settings.RegistryVersion);
                    path = Path.Combine(path, "Tracer");
                    _RegistryPath = path;
                }
                return _RegistryPath;
            }
        }
        
        /// <summary>
        /// Registry.GetValue returns the supplied default when the name is absent and null when the
        /// key is absent; both that null and any exception fall back to DefaultValue.
        /// </summary>
        protected virtual object ReadRegistryValue()
        {
            object value = DefaultValue;
            try
            {
                object registryValue = Registry.GetValue(RegistryPath, Name, DefaultValue);
                if (registryValue != null)
                {
                    value = registryValue;
                }
            }
            catch
            {
            }
            return value;
        }

        void SetRegistryValue(T value)
        {
            // Registry.SetValue creates the key if needed; a bool is not a native registry type,
            // so it is stored as its string form ("True" or "False").
            Registry.SetValue(RegistryPath, Name, value);
        }

        public override string ToString()
        {
            // Reading Value here can trigger the first registry read.
            return Name + " : " + Value;
        }

    }

    [Serializable]
    public class TracerOptionBool : TracerOption<bool>
    {
        public TracerOptionBool(string name, bool defaultValue)
            : base(name, defaultValue)
        {
        }

        /// <summary>
        /// Because bools are stored as strings, a stored "True" comes back as a string and is
        /// parsed to true; unparsable text yields DefaultValue, and non-string values pass through
        /// unchanged.
        /// </summary>
        protected override object ReadRegistryValue()
        {
            object value = base.ReadRegistryValue();
            string stringValue = value as string;
            if (stringValue != null)
            {
                bool boolValue;
                if (bool.TryParse(stringValue, out boolValue))
                {
                    value = boolValue;
                }
                else
                {
                    value = DefaultValue;
                }
            }
            return value;
        }
    }

    [Serializable]
    public class TracerOptionString : TracerOption<string>
    {
        public TracerOptionString(string name, string defaultValue)
            : base(name, defaultValue)
        {
        }
    }
}
