namespace Zats.Services
{
    /// <summary>
    /// The devkit.
    /// The value with "v" and number shows the ZWave Interface specification in which its firmware is defined.
    /// </summary>
    public enum DevKits
    {
        /// <summary>
        /// The default devkit.
        /// </summary>
        Default,

        /// <summary>
        /// DevKit v4.27.
        /// </summary>
        v4_27,

        /// <summary>
        /// The devkit v4 28.
        /// </summary>
        v4_28,

        /// <summary>
        /// DevKit v4.50.
        /// </summary>
        v4_50,

        /// <summary>
        /// The devkit v4.51.
        /// </summary>
        v4_51,

        /// <summary>
        /// The devkit v4.52.
        /// </summary>
        v4_52,

        /// <summary>
        /// The devkit v4.53.
        /// </summary>
        v4_53,

        /// <summary>
        /// The devkit v4.54.
        /// </summary>
        v4_54,

        /// <summary>
        /// The devkit v4.55.
        /// </summary>
        v4_55,

        /// <summary>
        /// The devkit v5.01.
        /// </summary>
        v5_01,

        /// <summary>
        /// The devkit v5.02.
        /// </summary>
        v5_02,

        /// <summary>
        /// The devkit v5.03.
        /// </summary>
        v5_03,

        /// <summary>
        /// The devkit v6.00.
        /// </summary>
        v6_00,

        /// <summary>
        /// The devkit v6.01.
        /// </summary>
        v6_01,

        /// <summary>
        /// The devkit v6.02.
        /// </summary>
        v6_02,

        /// <summary>
        /// The devkit v6.10.
        /// </summary>
        v6_10,

        /// <summary>
        /// The devkit v6.11.
        /// </summary>
        v6_11,

        /// <summary>
        /// The devkit v6.50.
        /// </summary>
        v6_50,

        /// <summary>
        /// The devkit v6.51.
        /// </summary>
        v6_51,

        /// <summary>
        /// The devkit v6.51.06.
        /// </summary>
        v6_51_06,

        /// <summary>
        /// The devkit v6.60.
        /// </summary>
        v6_60,

        /// <summary>
        /// The devkit v6.61.
        /// </summary>
        v6_61,

        /// <summary>
        /// The devkit v6.70.
        /// </summary>
        v6_70,

        /// <summary>
        /// The devkit v6.71.
        /// </summary>
        v6_71,

        /// <summary>
        /// The devkit v6.80.
        /// </summary>
        v6_80,

        /// <summary>
        /// The devkit v6.81.
        /// </summary>
        v6_81,

        /// <summary>
        /// The devkit v6.82.
        /// </summary>
        v6_82,

        /// <summary>
        /// The devkit v7.11.
        /// </summary>
        v7_11,

        /// <summary>
        /// The devkit v7.12.
        /// </summary>
        v7_12,

        /// <summary>
        /// The devkit v7.13.
        /// </summary>
        v7_13,

        /// <summary>
        /// The devkit v7.14.
        /// </summary>
        v7_14,

        /// <summary>
        /// The devkit v7.15.
        /// </summary>
        v7_15,
    }
}
