/*
 * Models one command class on an endpoint: its identity, version range, selection and root-mapping
 * state, configuration and support data, and the parameter view models used to edit it. Members
 * marked JsonIgnore hold UI state and back-references, so they are left out when the model is
 * serialized to JSON. Clearing Selected also clears MapToRoot, and turning MapToRoot on runs the
 * root-mapping helper. SetSupportDataKey copies a computed key into both this model's config and
 * the matching config entry in its endpoint. A second, small view model holds the two panels that
 * show and edit command class properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EmulatorFrontendWpf.enums;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.ViewModels;
using EmulatedDevice = JsonRPC.Shared.Models.EmulatedDevice;
using Newtonsoft.Json;
using Utils;
using Utils.UI;
using Zats.Services;
using EmulatorFrontendWpf.Attributes;
using EmulatorFrontendWpf.Classes;
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Manager;
using ZWave.Xml.Application;

namespace EmulatorFrontendWpf.Models
{
    [Serializable()]
    public class CommandClassModel : EntityBase
    {
        public string Name { get; set; }
        public byte CommandClassId { get; set; }
        public byte Version { get; set; }

        public int MinVersion { get; set; }
        public int MaxVersion { get; set; }
        
        [JsonIgnore]
        public EndPointViewModel Parent { get; set; }
        
        private bool mapToRoot;
        /// <summary>
        /// The root-mapping helper runs only when the value is true and both Parent and its own
        /// Parent exist. It runs before the field changes, so it still sees the old flag. Setting
        /// false only stores the value and notifies.
        /// </summary>
        public bool MapToRoot
        {
            get { return mapToRoot; }
            set
            {
                if (this.Parent != null && this.Parent.Parent != null)
                {
                    if (value)
                    {
                        CCSupportUtils.SetRootMapping(this);
                    }
                }

                mapToRoot = value;
                Notify("MapToRoot");
            }
        }
        
        [JsonIgnore]
        public bool IsOnRoot
        {
            get
            {
                // False when there is no parent endpoint.
                return (Parent != null && Parent.IsRootDevice == true);
            }
        }
        
        [JsonIgnore]
        public bool HasParameter
        {
            get
            {
                return (this.CCSupportReflectionData != null && this.CCSupportReflectionData.HasParameter);
            }
        }
        
        [JsonIgnore]
        public string EndPointName
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.Name;
                }
                // An unattached model gives an empty name instead of null.
                return "";
            }
        }

        private bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                // Root mapping is kept only for selected command classes. The field is updated
                // first, then MapToRoot is cleared through its property so its own notification
                // fires, and Notify("Selected") comes last.
                if (!value && this.MapToRoot)
                {
                    MapToRoot = false;
                }

                Notify("Selected");
            }
        }
        
        public EmulatedDevice.CommandClassConfig CommandClassConfig { get; set; }
        public CommandClassSupportData CommandClassSupportData { get; set; }
        
        
        public CCSupportReflectionData CCSupportReflectionData { get; set; }
        
        [JsonIgnore]
        public List<CustomControl> CCPropertyControls { get; set; } = new List<CustomControl>();
        
        [JsonIgnore]
        public List<ParameterViewModel> Parameters
        {
            // Created on first read, so the getter never returns null, even after null was
            // assigned.
            get
            {
                if (parameters == null)
                    parameters = new List<ParameterViewModel>();
                return parameters;
            }
            set
            {
                parameters = value;
                Notify("Parameters");
            }
        }
        
        internal CommandClass LastSelectedCommandClassRefItem { get; set; } 
        internal GenericDevice LastSelectedGenericDeviceClassRefItem { get; set; }


        private List<ParameterViewModel> parameters;
        
        [JsonIgnore]
        public CustomControl MapToRootControl { get; set; }
        
        [JsonIgnore]
        public bool WideColumnsNeeded
        {
            get
            {
                // Reading Parameters here can create the empty list as a side effect.
                return Parameters.Count > 0 || EmulatorFrontendManager.CommandClassesWithWideColumns.Contains(CommandClassId);
            }
        }

        public List<MultilevelSensorType> ConfiguredTypes { get; set; } = new List<MultilevelSensorType>();

        /// <summary>
        /// Includes the version, e.g. "Switch Binary Command Class" at version 2 shows as "Switch
        /// Binary v2".
        /// </summary>
        public override string ToString()
        {
            return GetDisplayName(true);
        }

        public CommandClassModel()
        {
            
        }

        /// <summary>
        /// Copies identity and version range from the reflection data, which must not be null.
        /// Version starts at MaxVersion; Convert.ToByte throws OverflowException when that is
        /// outside 0–255. Parent is left unset here.
        /// </summary>
        public CommandClassModel(CommandClassSupportData commandClassSupportData, CCSupportReflectionData cCSupportReflectionData)
        {
            CommandClassSupportData = commandClassSupportData;
            CCSupportReflectionData = cCSupportReflectionData;

            Name = CCSupportReflectionData.DisplayName;
            CommandClassId = CCSupportReflectionData.CommandClassId;
            MinVersion = CCSupportReflectionData.MinVersion;
            MaxVersion = CCSupportReflectionData.MaxVersion;
            Version = Convert.ToByte(CCSupportReflectionData.MaxVersion); // Start with maximum supported version
        }
        
        /// <summary>
        /// Parent is assigned before Selected, and Selected goes through its setter. Since
        /// MapToRoot starts false, passing false here clears nothing.
        /// </summary>
        public CommandClassModel(string name, byte commandClassId, byte version, int minVersion, int maxVersion, EndPointViewModel parent, EmulatedDevice.CommandClassConfig commandClassConfig, CommandClassSupportData commandClassSupportData, bool selected)
        {
            this.Name = name;
            this.CommandClassId = commandClassId;
            this.Version = version;
            this.MinVersion = minVersion;
            this.MaxVersion = maxVersion;
            this.Parent = parent; // The parent EndPointViewModel
            this.CommandClassConfig = commandClassConfig;
            this.CommandClassSupportData = commandClassSupportData;
            this.Selected = selected;
        }
        
        public string GetDisplayName(bool withVersion = false)
        {
            // Only names with the " Command Class" suffix are shortened. Other names come back
            // whole, with no version even when withVersion is true. A null Name throws here.
            if (this.Name.Contains(" Command Class"))
            {
                return this.Name.Substring(0, this.Name.IndexOf(" Command Class")) + (withVersion ? " v"+this.Version.ToString() : "");
            }

            return this.Name;
        }

        public void SetSupportDataKey()
        {
            // The key is computed only when config, parent and support data are all present. If
            // just the config exists, its key is reset to an empty string.
            if (this.CommandClassConfig != null && this.Parent != null && this.CommandClassSupportData != null)
            {
                EndPointViewModel parent = this.Parent;
                if (parent != null)
                {
                    // Find returns the first config entry with the same id. If the endpoint has
                    // none, neither key is changed.
                    EmulatedDevice.CommandClassConfig configEntry = parent.EndPointConfig.CommandClassConfigs.Find(ccc => ccc.CommandClassId == this.CommandClassId);
                    if (configEntry != null)
                    {
                        // Both the model's own config and the endpoint's entry get the same
                        // computed key.
                        this.CommandClassConfig.DataKey = CCSupportUtils.GetCommandClassSupportDataKey(this);
                        configEntry.DataKey = CCSupportUtils.GetCommandClassSupportDataKey(this);
                    }
                }
            }
            else if (this.CommandClassConfig != null)
            {
                this.CommandClassConfig.DataKey = "";
            }
        }
    }

    /// <summary>
    /// Holds the view and edit panels; each setter raises a change notification so bound UI swaps
    /// panels.
    /// </summary>
    public class  CommandClassPropertiesViewModel : EntityBase
    {
        
        private EmulatorFrontendWpfStackPanel commandClassModelView;
        public EmulatorFrontendWpfStackPanel CommandClassModelView
        {
            get { return commandClassModelView; }
            set { commandClassModelView = value; Notify("CommandClassModelView"); }
        }
        
        private EmulatorFrontendWpfStackPanel commandClassModelEdit;
        public EmulatorFrontendWpfStackPanel CommandClassModelEdit
        {
            get { return commandClassModelEdit; }
            set { commandClassModelEdit = value; Notify("CommandClassModelEdit"); }
        }

        public CommandClassPropertiesViewModel()
        {
            
        }
    }
}
