namespace Zats.Services.Constants
{
    /// <summary>
    /// Constants defined in the Z-Wave test interface specification
    /// </summary>
    public static class TestInterfaceConstants
    {
        /// <summary>
        /// Constants related to the button test interface
        /// </summary>
        public static class ButtonOperations
        {
            /// <summary>
            /// Button Command Class ID
            /// </summary>
            public const byte CommandId = 0x73;

            /// <summary>
            /// To determine whether the button is to be pressed
            /// </summary>
            public const byte Press = 0x01;

            /// <summary>
            /// To determine whether the button is to be held
            /// </summary>
            public const byte Hold = 0x02;

            /// <summary>
            /// The default timeout duration, in milliseconds.
            /// </summary>
            public const int DefaultTimeoutMs = 2000;
        }

        /// <summary>
        /// Static methods for generating byte arrays to invoke button operations
        /// </summary>
        public static class ButtonActionTemplates
        {
            /// <summary>
            /// Emulates a number of times that the button specified is pressed.
            /// </summary>
            /// <param name="buttonNumber">The button number.</param>
            /// <param name="times">The number of times to be pressed.</param>
            /// <returns></returns>
            public static byte[] PressButton(byte buttonNumber, byte times)
            {
                return GetButtonCommand(buttonNumber, ButtonOperations.Press, times);
            }

            /// <summary>
            /// Emulates pressing and releasing the button specified once
            /// </summary>
            /// <param name="buttonNumber">The button number.</param>
            /// <returns></returns>
            public static byte[] ToggleButton(byte buttonNumber)
            {
                // A toggle is a single press: ToggleButton(4) gives {0x73, 0x04, 0x01, 0x01}.
                return PressButton(buttonNumber, 1);
            }

            /// <summary>
            /// Emulates pressing and holding the button specified for a specific duration
            /// </summary>
            /// <param name="buttonNumber">The button number.</param>
            /// <param name="duration">The duration, in seconds.</param>
            public static byte[] HoldButton(byte buttonNumber, byte duration)
            {
                return GetButtonCommand(buttonNumber, ButtonOperations.Hold, duration);
            }

            /// <summary>
            /// The fourth byte is the press count for Press and the hold time in seconds for Hold.
            /// No value is checked, so 0 is sent as is, and a byte caps either at 255.
            /// </summary>
            private static byte[] GetButtonCommand(byte buttonNumber, byte pressType, byte durationOrTimes)
            {
                // The layout is command ID, button, press type, then count or seconds.
                // PressButton(2, 3) gives {0x73, 0x02, 0x01, 0x03}; HoldButton(1, 5) gives {0x73,
                // 0x01, 0x02, 0x05}.
                return new[] { ButtonOperations.CommandId, buttonNumber, pressType, durationOrTimes };
            }
        }
    }
}
