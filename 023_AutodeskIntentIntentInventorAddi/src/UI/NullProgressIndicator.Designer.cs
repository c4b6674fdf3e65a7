namespace Autodesk.Intent.IntentInventor.Addin.UI
{
    internal class NullProgressIndicator : Autodesk.Intent.ProgressIndicator
    {
        public NullProgressIndicator()
            : base() {
        }

        public override void OnStart() {
        }

        public override void OnProgress(long curValue, long maxValue) {
        }

        public override void OnEnd() {
        }
    }
}
