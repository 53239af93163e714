namespace WPClientSDK.Recording
{ 
    /// <summary>
    /// Describes the physical device type.
    /// </summary>
    internal enum DeviceType
    {
        /// <summary>
        /// Microphone device.
        /// </summary>
        Microphone,
        /// <summary>
        /// Camera device.
        /// </summary>
        Camera
    }
}
