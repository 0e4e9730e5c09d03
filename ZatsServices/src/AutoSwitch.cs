using System;
using Utils.UI.Enums;

namespace Zats.Services
{
    /// <summary>
    /// Set turns the switch on and returns it, so a using block turns it off again on Dispose; each
    /// change is logged at Trace level.
    /// </summary>
    public class AutoSwitch : IDisposable
    {
        //The value itself
        private bool _value;
        //The switch display name
        private string _switchName;
        //The log info action to display the switch status messages
        private Action<string, LogLevels> _switchLog;
        //The default name
        public string Name { get; set; }
        //The default log info action
        public Action<string, LogLevels> Log { get; set; }
        //Setter ignores a new name while one is already set
        public string SwitchName { get => _switchName; set { if (_switchName != null && value != null) { return; } _switchName = value; } }
        //Setter ignores a new log action while one is already set
        public Action<string, LogLevels> SwitchLog { get => _switchLog; set { if (_switchLog != null && value != null) { return; } _switchLog = value; } }
        //AutoSwitch creator
        public AutoSwitch() : this(string.Empty, null)
        {
        }
        //AutoSwitch creator
        public AutoSwitch(string name, Action<string, LogLevels> logAction)
        {
            // These defaults are used whenever no per-use name or log action has been set.
            Name = name;
            Log = logAction;
        }
        //AutoSwitch setter
        public AutoSwitch Set()
        {
            // The per-use log and name take priority over the defaults when they are set.
            _value = true;
            (SwitchLog ?? Log)?.Invoke((SwitchName ?? Name) + " TRUE", LogLevels.Trace);
            return this;
        }
        //AutoSwitch resetter
        public void Reset()
        {
            _value = false;
            (SwitchLog ?? Log)?.Invoke((SwitchName ?? Name) + " FALSE", LogLevels.Trace);
            // Clearing the per-use name and log lets the next use set new ones, which the setters
            // otherwise ignore.
            SwitchLog = null;
            SwitchName = null;
        }
        //Implicit boolean conversion operator
        public static implicit operator bool(AutoSwitch autoSwitch)
        {
            // Throws if the switch is null.
            return autoSwitch._value;
        }
        //Implicit IDisposable interface realization
        public void Dispose()
        {
            // Disposing only resets the switch, so the same instance can be used again after Set.
            Reset();
        }
    }
}
