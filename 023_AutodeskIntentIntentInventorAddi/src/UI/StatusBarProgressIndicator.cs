using System.Globalization;
using Autodesk.Intent.IntentInventor.Addin.Properties;

namespace Autodesk.Intent.IntentInventor.Addin.UI
{
    /// <summary>
    /// Shows the progress of a render in the host's status bar.
    /// </summary>
    internal class StatusBarProgressIndicator : Autodesk.Intent.ProgressIndicator
    {
        public override void OnStart()
        {
            InventorUtils.ThisApplication.StatusBarText = Resources.PerformingRenderOperation;
        }

        public override void OnProgress(long curValue, long maxValue)
        {
            InventorUtils.ThisApplication.StatusBarText = string.Format(CultureInfo.CurrentCulture, Resources.ProcessingStep0Of1, curValue, maxValue);
        }

        public override void OnEnd()
        {
            InventorUtils.ThisApplication.StatusBarText = string.Empty;
        }
    }
}
