namespace ZenbeFen.Components.CoDIABased.DatasetComparison.BO.Helpers
{
    /// <summary>
    /// Records that the user canceled the running comparison and tells the readers at once; Reset
    /// clears the record for the next comparison.
    /// </summary>
    internal class CancelActionsManager
    {
        private bool _IsCanceled;

        internal delegate void CanceledHandler();

        internal event CanceledHandler Canceled;

        internal CancelActionsManager()
        {
            Reset();
        }

        internal void Cancel()
        {
            _IsCanceled = true;
            if (Canceled != null)
            {
                Canceled();
            }
        }

        internal void Reset()
        {
            _IsCanceled = false;
        }

        internal bool IsCanceled
        {
            get { return _IsCanceled; }
        }
    }
}
