/*
 * Defines the bit flags and single-choice options used by the configuration types. Permission and
 * WeekDays values are distinct powers of two, so several can be combined with bitwise OR, while
 * the other enums pick one mode each.
 */
using System;
using FileZillaConfig.Types;
using FileZillaConfig.ConfigClasses;

namespace FileZillaConfig
{
    #region enums
    /// <summary>
    /// Each bit is separate, so FileRead | FileWrite | DirList gives 67.
    /// </summary>
    [Flags()]
    public enum Permission
    {
        FileRead = 1,
        FileWrite = 2,
        FileDelete = 4,
        FileAppend = 8,
        DirCreate = 16,
        DirDelete = 32,
        DirList = 64,
        DirSubdirs = 128
    }
    /// <summary>
    /// Saturday | Sunday gives 96; no value stands for "no day".
    /// </summary>
    [Flags()]
    public enum WeekDays
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,        
        Saturday = 32,        
        Sunday = 64
    }
    public enum LoggingType
    {
        LogAll,
        DifferentLog
    }
    public enum SpeedLimitType
    {
        NoLimit,
        ConstantLimit,
        UseRules
    }
    public enum IPMode
    {
        Default,
        DefinedIP,
        ExternalIP
    }
    public enum CheckType
    {
        Disabled,
        Enabled,
        Inherited
    }
    #endregion
}
