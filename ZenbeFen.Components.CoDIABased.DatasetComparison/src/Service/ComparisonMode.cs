namespace ZenbeFen.Components.CoDIABased.DatasetComparison.Service
{
   public enum ComparisonMode
   {
      /// <summary>
      /// Default mode
      /// </summary>
      Unknown = -1,        
        /// <summary>
        /// Later members count up from 0, so FileVsFile has the value 3.
        /// </summary>
        OfflineVsOnline = 0, // Source and target in app are identical
        OfflineVsFile,
        OnlineVsFile,
        FileVsFile,      
   }
}
