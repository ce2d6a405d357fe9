namespace QuabeLor.ApplicationUpdate
{
    #region enum ConnectionState
    /// <summary>
    /// Data Provider Connection State
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Keep the connection open after method call
        /// </summary>
        KeepOpen,
        
        /// <summary>
        /// Close the connection after method call
        /// </summary>
        CloseOnExit
    }
    #endregion

    #region enum Providers
    /// <summary>
    /// Representions for accepting the provider value 
    /// </summary>
    public enum Providers { SqlServer, OleDb, Oracle, ODBC, ConfigDefined };
    #endregion

    #region Enums...
    #region enum Mode
    /// <summary>
    /// Represents the verbosity of the Update
    /// </summary>
    public enum Mode { Verbose, Quiet };
    #endregion

    #region enum UpdateType
    /// <summary>
    /// Represents the Method of Conducting the Application Update
    /// </summary>
    public enum UpdateType { AllFile, NewerFiles };
    #endregion

    #region enum UpdateClientState
    /// <summary>
    /// Represents the The UpdateClient State
    /// </summary>
    public enum UpdateClientState {
        /// <summary>
        /// Values are numbered from zero in declaration order, so Error is 0 and also the default
        /// of an unset field. Inserting or reordering members shifts every later number and changes
        /// any stored or compared integer value.
        /// </summary>
        Error, 
        BackupFail, 
        RestoreFail, 
        ContentToServerFail, 
        FailToGetFile, 
        LocalTransferFail, 
        FailGetLocalApplicationInfo, 
        NoUpdatesFound, 
        BasDbVersion, 
        IsInUpdate, 
        /// <summary>
        /// Success is the last member and equals 10; adding a member after it changes nothing
        /// before it, but adding one earlier raises it.
        /// </summary>
        Success
        };
    #endregion

    #endregion
}
