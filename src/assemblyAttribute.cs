namespace torneTec.PlatformObjects
{
    /// <summary>
    /// Names this assembly for the attributes that look up its localized resources.
    /// </summary>
    internal static class assemblyAttribute
    {
        /// <summary>
        /// The assembly holding the localized resources.
        /// </summary>
        public const string Source = FlexRayMonitoringPlatform.RESOURCES_ASSEMBLY;
    }
}
