using System;

namespace torneTec.PlatformObjects.FlexRay
{
    /// <summary>
    /// Range checks of FlexRay setting values.
    /// </summary>
    public static class FlexRayRangeCheckHelper
    {
        /// <summary>
        /// Checks that a value lies within a range, both bounds included. Outside it an automated
        /// caller gets an ArgumentOutOfRangeException and the property grid the nearest bound.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="min">The lowest valid value.</param>
        /// <param name="max">The highest valid value.</param>
        /// <param name="platform">The platform, telling whether the call is automated.</param>
        /// <returns>The value to use.</returns>
        public static int DoIntRangeCheck(int value, int min, int max, DeviceExtensionBase platform)
        {
            if (value >= min && value <= max)
                return value;
            if (platform.IsAutomated)
                throw new ArgumentOutOfRangeException("value", value, null);
            if (value < min)
                return min;
            return max;
        }
    }
}
