/*
 * Role types and lifeline setup flags for node setup. RoleTypes uses 255 for none, clear of the
 * role codes 0x00 to 0x07, and each flag names one setup step.
 */
using System;
using ZWave.BasicApplication.Operations;
using ZWave.CommandClasses;
using ZWave.Enums;
using ZWave.TextApplication.Operations;

public enum RoleTypes
{
    None = 255,

    CONTROLLER_CENTRAL_STATIC = 0x00,
    CONTROLLER_SUB_STATIC = 0x01,
    CONTROLLER_PORTABLE = 0x02,
    CONTROLLER_PORTABLE_REPORTING = 0x03,
    SLAVE_PORTABLE = 0x04,
    SLAVE_ALWAYS_ON = 0x05,
    SLAVE_SLEEPING_REPORTING = 0x06,
    SLAVE_SLEEPING_LISTENING = 0x07
}

[Flags]
public enum SetupNodeLifelineSettings
{
    // ReSharper disable once UnusedMember.Global
    Default = 0,
    SkipAllSteps = 0x01,
    IsDeleteReturnRoute = 0x02,
    IsAssignReturnRoute = 0x04,
    IsAssociationCreate = 0x08,
    IsMultichannelAssociationCreate = 0x10,
    IsWakeUpCapabilities = 0x20,
    IsWakeUpInterval = 0x40,
    IsSetAsSisAutomatically = 0x80,
    IsBasedOnZwpRoleType = 0x100,


    /// <summary>
    /// 0x1FF covers all nine flag bits, so the XOR clears SkipAllSteps and leaves bits 0x02 to
    /// 0x100 set, giving 0x1FE.
    /// </summary>
    SetAllSteps = SkipAllSteps ^ 0x1FF,
    /// <summary>
    /// Removes the automatic SIS bit: 0x1FE ^ 0x80 = 0x17E.
    /// </summary>
    DisableAutoSisOnly = SetAllSteps ^ IsSetAsSisAutomatically,
}
