namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// Help topic ids of the FlexRay settings shown in the property grid.
    /// </summary>
    public enum HelpIds : uint
    {
        UPDATE_BIT_EVALUATION = 1,
        KEY_SLOT_USAGE,
        KEY_SLOT_ID,
        KEY_SLOT_TYPE,
        COMMUNICATION_CONTROLLER_SETTINGS,
        COMMUNICATION_CONTROLLER_SETTING_VALUE
    }
}
