using System;

namespace Autodesk.Intent.IntentInventor.Addin.UI
{
    internal class ProgressDialogIndicator : Autodesk.Intent.ProgressIndicator
    {
        private static Intent.Common.UI.ProgressDialog _Dialog;
        private DateTime _LastUpdateTime;

        public ProgressDialogIndicator() : base() {
            _Dialog = new Autodesk.Intent.Common.UI.ProgressDialog(IntentInventor.Addin.TheAddin.MainFrameHandle);
        }

        public override void OnStart() {
            _Dialog.Show();
            _Dialog.Caption = Autodesk.Intent.IntentInventor.Addin.Properties.Resources.PerformingRenderOperation;
            _Dialog.CurrentValue = 0;
            _Dialog.MaxValue = 100;
            _Dialog.ProgressText = Autodesk.Intent.IntentInventor.Addin.Properties.Resources.CalculatingRemainingTime;
            _LastUpdateTime = StartTime;
            _Dialog.Refresh();
        }

        static private int GetPercentage(long curVal, long maxVal)
        {
            if (curVal <= 0 || maxVal <= 0)
                return 0;
            return (int)((curVal / (double)maxVal) * 100.0);
        }

        static private int Round(double d)
        {
            return (int)Math.Round(d);
        }

        public override void OnProgress(long curValue, long maxValue) {
            if ((DateTime.Now - _LastUpdateTime).TotalSeconds > 1) {
                _LastUpdateTime = DateTime.Now;
                int nPercent = GetPercentage(curValue, maxValue);
                if (nPercent % 10 == 0)
                    _Dialog.Caption = string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Intent.IntentInventor.Addin.Properties.Resources.ProcessingStep0Of1, curValue, maxValue);

                _Dialog.CurrentValue = GetPercentage(curValue, maxValue);
                _Dialog.ProgressText = Autodesk.Intent.IntentInventor.Addin.Properties.Resources.Running;
                _Dialog.Refresh();

            }

        }

        public override void OnEnd() {
            _Dialog.CurrentValue = 0;
            _Dialog.ProgressText = Autodesk.Intent.IntentInventor.Addin.Properties.Resources.Completing;
            _Dialog.Refresh();
            _Dialog.Hide();
        }
    }
}
