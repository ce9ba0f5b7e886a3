namespace RENVENIA.UploadDownloadManagerGui.UserInterface
{
    /// <summary>
    /// List of all ports that are used in this service.
    /// </summary>
    internal struct PortAlias
    {
        /// <summary>
        /// Data Management Data access port
        /// </summary>
        public const string DMDataAccessPort = "GuiDMDataPort";
        /// <summary>
        /// Base Objects Data access port
        /// </summary>
        public const string BODataAccessPort = "GuiBODataPort";
        /// <summary>
        /// Host Data access port
        /// </summary>
        public const string HostDataAccessPort = "HostDataPort";
        /// <summary>
        /// Messaging port
        /// </summary>
        public const string MessagingPort = "MessagingPort";
        /// <summary>
        /// Upload and Download Function Execution port
        /// </summary>
        public const string UDMFunctionExecutionPort = "UDMFunctionExecutionPort";
        /// <summary>
        /// Device Type Manager Function Execution port
        /// </summary>
        public const string DTMFunctionExecutionPort = "DTMFunctionExecutionPort";
    }
}
