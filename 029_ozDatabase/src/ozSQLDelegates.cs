using System;
using System.Data;

namespace ozDatabase
{
    #region delegate definition
    /// <summary>
    /// StateChange delegate
    /// </summary>
    public delegate void onStateChangeType(Object sender, StateChangeEventArgs args);

    /// <summary>
    /// DataBaseError delegate
    /// </summary>
    public delegate void ContectionErrorEventHandler(Object sender, ConnectionErrorEventArgs e);

    /// <summary>
    /// Disconnected delegate
    /// </summary>
    public delegate void onDisconnectedType();

    /// <summary>
    /// Log delegate
    /// </summary>
    public delegate void onLogType(string logEntry);

    /// <summary>
    /// Translate delegate
    /// </summary>
    public delegate String trType(String texttotranslate);

    #endregion
}
