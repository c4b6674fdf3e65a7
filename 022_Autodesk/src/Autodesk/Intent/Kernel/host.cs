namespace Autodesk.Intent.Kernel
{
/// <summary>
/// Carries the library list to StandardLibraries handlers; the list is passed by reference, so
/// handlers see and can change the caller's instance.
/// </summary>
public class StandardLibrariesEventArgs : System.EventArgs
{
    internal StandardLibrariesEventArgs(System.Collections.Generic.List<string> standardLibs)
    {
        _standardLibs = standardLibs;
    }
	public System.Collections.Generic.List<string> Libraries { get { return this._standardLibs; } }
	private System.Collections.Generic.List<string> _standardLibs;
}
public class NewHostMessageEventArgs : System.EventArgs
{
    internal NewHostMessageEventArgs(string newMessage)
    {
        _newMessage = newMessage;
    }
	public string NewMessage { get { return this._newMessage; } }
	private string _newMessage;
}
public class ModelModifiedEventArgs : System.EventArgs
{
    internal ModelModifiedEventArgs(bool isModified)
    {
        _IsModified = isModified;
    }
	public bool IsModified { get { return this._IsModified; } }
	private bool _IsModified;
}
public class RenderProgressEventArgs : System.EventArgs
{
    internal RenderProgressEventArgs(int curValue, int maxValue)
    {
        _curValue = curValue;
        _maxValue = maxValue;
    }
	public int CurValue { get { return this._curValue; } }
	public int MaxValue { get { return this._maxValue; } }
	private int _curValue;
	private int _maxValue;
}

[global::System.Serializable]
public class HostInitializationException : System.Exception
{
    internal HostInitializationException(string err) : base(err) { }
    /// <summary>
    /// The integer constructor turns a kernel error code into its message text through the native
    /// error table.
    /// </summary>
    internal HostInitializationException(int err) : base(Module1.Error_String(err)) { }
}

/// <summary>
/// Hosts subclass this to describe themselves; Version must be set before MajorVersion or
/// MinorVersion are read, or those getters throw.
/// </summary>
public abstract class CADHostInfoBase
{
	protected CADHostInfoBase() :
	    base()
    {
	}

    public string Name;
    public System.Version Version;
    public string ProjectLibraryName;
    public virtual bool IsMdi { get { return false; } }
    public virtual bool IsInstallable { get { return true; } }

	internal string MajorVersion { get { return this.Version.Major.ToString(); } }
	internal string MinorVersion { get { return this.Version.Minor.ToString(); } }
    /// <summary>
    /// Defaults to Name, so two hosts with the same Name share a product id unless a subclass
    /// overrides it.
    /// </summary>
    public virtual string ProductId { get { return this.Name; } }
}

/// <summary>
/// Owns the native search path and the host message log; Dispose ends the kernel session through
/// Terminate.
/// </summary>
public class CADHost : System.IDisposable
{
// MANAGED TO NATIVE: ---------------------------------------------------

	/// <summary>
	/// Starts the kernel session for the given host; Terminate ends it.
	/// </summary>
	public unsafe void Initialize(CADHostInfoBase hostInfo)
	{
		this._hostInfo = hostInfo;
		int exitCode = 0;
		int result = Module1.dfk_KernelManagerInit(&exitCode, null);
		if (result != 0)
		{
			this._hostInfo = null;
			throw new HostInitializationException(result);
		}
	}

	public unsafe void Terminate()
	{
	    // assume Start was successful if Terminate called
		Module1.dfkTerminate();

        // The unmanaged search path has to stay alive while in intent

		Module1.freeStrings(this.unmanagedSearchPath);
        // Clearing the host info marks the host as no longer initialized after the native session
        // ends.
        _hostInfo = null;
	}

    internal unsafe CADHost() : 
        base()
    {
        this.unmanagedSearchPath = null;
        this._hostMessages = new System.Collections.Generic.List<string>();
    }

    private void DestroyObject()
	{
        // Dispose(true) routes here, so disposing always terminates the kernel.
        this.Terminate();
	}

    public CADHostInfoBase HostInfo { get { return this._hostInfo; } }
    public unsafe char** UnmanagedSearchPath { get { return this.unmanagedSearchPath; } }

// NATIVE TO MANAGED // Sdi Document Initialize:
	public delegate void SdiDocumentInitializeHandler();
	/// <summary>
	/// Only the setter is public; the wrapper reads the handler internally when native code asks
	/// for document initialization.
	/// </summary>
	public SdiDocumentInitializeHandler SdiDocumentInitialize { set { this.m_sdi_documentInit = value; } internal get { return this.m_sdi_documentInit; } }
// NATIVE TO MANAGED // Host Message:
    public string[] GetHostMessages()
    {
        // Returns a copy, so callers can enumerate while new messages keep arriving.
        return (this._hostMessages.ToArray());
    }
    public void ClearHostMessages()
    {
        this._hostMessages.Clear();
        // Raised after clearing so handlers already see an empty log.
        this.raise_HostMessagesCleared(this, System.EventArgs.Empty);
    }
	public event System.EventHandler<StandardLibrariesEventArgs> StandardLibraries
	{ add { this.StandardLibrariesProc = (System.EventHandler<StandardLibrariesEventArgs>) System.Delegate.Combine(this.StandardLibrariesProc, value); }
	 remove { this.StandardLibrariesProc = (System.EventHandler<StandardLibrariesEventArgs>) System.Delegate.Remove(this.StandardLibrariesProc, value); } }
	public void raise_StandardLibraries(object sender, StandardLibrariesEventArgs args)
	{ if (StandardLibrariesProc != null) StandardLibrariesProc(sender, args); }
	private System.EventHandler<StandardLibrariesEventArgs> StandardLibrariesProc;

	public event System.EventHandler<NewHostMessageEventArgs> NewHostMessage
	{ add { this.NewHostMessageProc = (System.EventHandler<NewHostMessageEventArgs>) System.Delegate.Combine(this.NewHostMessageProc, value); }
	 remove { this.NewHostMessageProc = (System.EventHandler<NewHostMessageEventArgs>) System.Delegate.Remove(this.NewHostMessageProc, value); } }
	public void raise_NewHostMessage(object sender, NewHostMessageEventArgs args)
	{ if (NewHostMessageProc != null) NewHostMessageProc(sender, args); }
	private System.EventHandler<NewHostMessageEventArgs> NewHostMessageProc;

	public event System.EventHandler HostMessagesCleared
	{ add { this.HostMessagesClearedProc = (System.EventHandler) System.Delegate.Combine(this.HostMessagesClearedProc, value); }
	 remove { this.HostMessagesClearedProc = (System.EventHandler) System.Delegate.Remove(this.HostMessagesClearedProc, value); } }
	public void raise_HostMessagesCleared(object sender, System.EventArgs args)
	{ if (HostMessagesClearedProc != null) HostMessagesClearedProc(sender, args); }
	private System.EventHandler HostMessagesClearedProc;

	public event System.EventHandler<ModelModifiedEventArgs> ModelModified
	{ add { this.ModelModifiedProc = (System.EventHandler<ModelModifiedEventArgs>) System.Delegate.Combine(this.ModelModifiedProc, value); }
	 remove { this.ModelModifiedProc = (System.EventHandler<ModelModifiedEventArgs>) System.Delegate.Remove(this.ModelModifiedProc, value); } }
	public void raise_ModelModified(object sender, ModelModifiedEventArgs args)
	{ if (ModelModifiedProc != null) ModelModifiedProc(sender, args); }
	private System.EventHandler<ModelModifiedEventArgs> ModelModifiedProc;

	public event System.EventHandler<RenderProgressEventArgs> RenderProgress
	{ add { this.RenderProgressProc = (System.EventHandler<RenderProgressEventArgs>) System.Delegate.Combine(this.RenderProgressProc, value); }
	 remove { this.RenderProgressProc = (System.EventHandler<RenderProgressEventArgs>) System.Delegate.Remove(this.RenderProgressProc, value); } }
	public void raise_RenderProgress(object sender, RenderProgressEventArgs args)
	{ if (RenderProgressProc != null) RenderProgressProc(sender, args); }
	private System.EventHandler<RenderProgressEventArgs> RenderProgressProc;

    public static void EPrintf(string message)
    {
        // Static entry point that forwards to the shared host instance, letting code without a
        // CADHost reference write host messages.
        DFKWrapper.Host.HostMessage(message);
    }

    public bool ShowTimestamp 
    { 
        get { return Autodesk.Intent.Settings.ShowTimestamp; }
        set { Autodesk.Intent.Settings.ShowTimestamp = value; }
    }

    /// <summary>
    /// Stores the message, stamped if timestamps are on, then notifies listeners with the same
    /// final text.
    /// </summary>
    internal void HostMessage(string message)
    {
        string timestampString = null;
        if (ShowTimestamp)
        {
            timestampString = System.DateTime.Now.ToString() + ": ";
            // A leading line break or tab stays first and the stamp goes after it. "\n" is tested
            // before "\r\n", but a message starting "\r\n" does not start with "\n", so the order
            // of the two does not matter.
            string[] preceeders = new string[] { "\n", "\r\n", "\t" };
            bool bFound = false;
            foreach (string s in preceeders)
            {
                if (message.StartsWith(s))
                {
                    // Replace acts on every occurrence of the prefix, not just the first, so every
                    // later line break or tab in the message also gets a stamp.
                    message = message.Replace(s, s + timestampString);
                    bFound = true;
                    break;
                }
            }
            if (!bFound)
            {
                // With no leading break or tab, the stamp is simply put in front, e.g. "Done"
                // becomes "<now>: Done".
                message = timestampString + message;
            }
        }

        this._hostMessages.Add(message);
        this.raise_NewHostMessage(this, new NewHostMessageEventArgs(message));
    }

    public void SetValueFormatter(Autodesk.Intent.IExternalFormatter formatter)
    {
        Autodesk.Intent.Kernel.Conversion.ExternalFormatter = formatter;
    }

    internal void SetModelModified(bool isModified)
    {
        // Raised on the shared host instance, which may differ from this object, but this object
        // is still passed as the sender.
        DFKWrapper.Host.raise_ModelModified(this, new ModelModifiedEventArgs(isModified));
    }

    internal void ReportRenderProgress(int curVal, int maxVal)
    {
        DFKWrapper.Host.raise_RenderProgress(this, new RenderProgressEventArgs(curVal, maxVal));
    }

    public delegate int UserAlertProc(string caption, string message);

    public event UserAlertProc UserAlert
    {
        add
        {
            this.pUserAlertProc = (UserAlertProc)System.Delegate.Combine(this.pUserAlertProc, value);
        }
        remove
        {
            this.pUserAlertProc = (UserAlertProc)System.Delegate.Remove(this.pUserAlertProc, value);
        }
    }

    /// <summary>
    /// With no subscriber the default dialog is shown; with several, only the last handler's return
    /// value counts.
    /// </summary>
    public int raise_UserAlert(string caption, string message)
    {
        if (this.pUserAlertProc != null)
        {
            return (this.pUserAlertProc(caption, message));
        }
        else
        {
            return DefaultUserAlert(caption, message);
        }
    }

    private static int DefaultUserAlert(string caption, string message)
    {
        int result;
        // OK maps to continue and Cancel to cancel; any other dialog result is reported as an
        // error.
        System.Windows.Forms.DialogResult alertResult = System.Windows.Forms.MessageBox.Show(message, caption, System.Windows.Forms.MessageBoxButtons.OKCancel);

        if (alertResult == System.Windows.Forms.DialogResult.OK)
        {
            result = (int)Autodesk.Intent.AlertResult.ALERT_CONTINUE;
        }
        else if (alertResult == System.Windows.Forms.DialogResult.Cancel)
        {
            result = (int)Autodesk.Intent.AlertResult.ALERT_CANCEL;
        }
        else
        {
            result = (int)Autodesk.Intent.AlertResult.ALERT_ERROR;
        }
        return result;
    }

    public delegate void HostDebugInfoProc(System.IO.TextWriter writer);

    public event HostDebugInfoProc HostDebugInfo
    {
        add
        {
            this.pHostDebugInfoProc = (HostDebugInfoProc)System.Delegate.Combine(this.pHostDebugInfoProc, value);
        }
        remove
        {
            this.pHostDebugInfoProc = (HostDebugInfoProc)System.Delegate.Remove(this.pHostDebugInfoProc, value);
        }
    }

    /// <summary>
    /// Does nothing when no handler is attached, so the writer gets no output.
    /// </summary>
    public void raise_HostDebugInfo(System.IO.TextWriter writer)
    {
        if (this.pHostDebugInfoProc != null)
        {
            this.pHostDebugInfoProc(writer);
        }
    }

	/// <summary>
	/// Only the managed path tears down the native session; there is no finalizer that does this.
	/// </summary>
	protected virtual void Dispose(bool d)
	{
		if (d)
		{
			this.DestroyObject();
		}
	}

    public void Dispose()
    {
        this.Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    private CADHostInfoBase _hostInfo;
    private unsafe char** unmanagedSearchPath;
    private SdiDocumentInitializeHandler m_sdi_documentInit;
    private System.Reflection.MethodInfo _TraceMethodInfo;
    private System.Collections.Generic.List<string> _hostMessages;
    private UserAlertProc pUserAlertProc;
    private HostDebugInfoProc pHostDebugInfoProc;
}

/// <summary>
/// Adapts Trace output to host messages by joining two writes into one message.
/// </summary>
public class EPrintfTraceListener : System.Diagnostics.TraceListener
{
	private string m_firstMessage;

	public override void Flush()
	{
		if (this.m_firstMessage != null)
		{
			CADHost.EPrintf(this.m_firstMessage);
			this.m_firstMessage = null;
		}
	}
	/// <summary>
	/// The first write is held back, and the second is joined to it and sent. A third write starts
	/// a new pair.
	/// </summary>
	public override void Write(string message)
	{
		if (this.m_firstMessage == null)
		{
			this.m_firstMessage = message;
		}
		else
		{
			CADHost.EPrintf(this.m_firstMessage + message );
			this.m_firstMessage = null;
		}
	}
	public override void WriteLine(string message)
	{
		// Each WriteLine is one write, so two WriteLine calls come out as one host message.
		this.Write(message + System.Environment.NewLine);
	}
}
}
