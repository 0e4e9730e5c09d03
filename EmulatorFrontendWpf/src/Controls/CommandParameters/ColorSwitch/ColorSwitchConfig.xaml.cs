/*
 * Edits the color components of a Color Switch support data object. It pairs a component list box
 * with one child editor, in the same way as the scene control. Each component must use a different
 * ColorId from TotalColorIds. GetAvailableColorIds works out which ids are still unused. That
 * result gates the add button and limits the ids the child editor offers. Selection goes through
 * ColorIdSelected, and the child calls back AddComponent, RemoveComponent or UpdateComponent to
 * change SupportedColorComponents and rebuild the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ColorSwitch
{
    /// <summary>
    /// Interaction logic for ColorSwitchConfig.xaml
    /// </summary>
    public partial class ColorSwitchConfig : NestedControlBase
    {
        private NestedControlUtils.ControlMode _mode;
        public override NestedControlUtils.ControlMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                // Mode is set in the constructor before InitializeComponent and before the support
                // data, so the bindings refreshed here can run while ConfiguredSupportData is
                // still null.
                RefreshBindings();
            }
        }

        public override CommandClassModel? CommandClassModel { get; set; }

        public new ColorSwitchSupportData? ConfiguredSupportData
        {
            get
            {
                return (ColorSwitchSupportData)SupportDataInstance;
            }
            set
            {
                SupportDataInstance = value;
                // The value must be non-null, since its component list is read. The first
                // component is preselected, or nothing when the list is empty.
                UpdateComponentDisplays(false, ConfiguredSupportData.SupportedColorComponents.FirstOrDefault());
                RefreshBindings();
            }
        }

        public override bool AddChildEnabled
        {
            get
            {
                // Adding is also blocked once every supported color id is in use.
                return base.AddChildEnabled && GetAvailableColorIds().Any();
            }
        }

        public override bool AddChildButtonEnabled
        {
            get
            {
                // The add button also stays disabled while the child editor is creating a
                // component.
                return AddChildEnabled && ColorIdConfig is not null && !ColorIdConfig.AddMode;
            }
        }

        /// <summary>
        /// The full id list is fetched once for each control instance.
        /// </summary>
        public List<ColorComponentIds> TotalColorIds { get; } = Zats.Services.ColorComponent.GetAllSupportedColorComponentIds();

        public ColorSwitchConfig(ColorSwitchSupportData configuredSwitch, CommandClassModel? commandClassModel, NestedControlUtils.ControlMode mode = NestedControlUtils.ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();

            ChildControls.Add(new NestedChildDefinition(typeof(ColorComponent), ConfiguredColorIdsList, ColorIdConfig, true));

            SetAsParent();
            Tag = "Color Switch Color Components";
            ConfiguredSupportData = configuredSwitch;
        }

        public void RemoveComponent(ColorComponent component)
        {
            // RemoveItem is used here, unlike the scene control, which calls RemoveItemAdjustIds.
            NestedControlUtils.RemoveItem(ConfiguredSupportData.SupportedColorComponents, component);
            UpdateComponentDisplays();
        }

        public void AddComponent(ColorComponent configuredComponent, bool switchToInstance)
        {
            ConfiguredSupportData.SupportedColorComponents.Add(configuredComponent);
            // When switching, events stay on and the new component is selected. Otherwise events
            // are suppressed and no component is passed.
            UpdateComponentDisplays(!switchToInstance, switchToInstance ? configuredComponent : null);
        }

        public void UpdateComponent()
        {
            // Rebuilds with noEvents set to true, so ColorIdSelected does not reload the editor.
            UpdateComponentDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            ConfiguredColorIdsList.SelectedItem = GetInstanceCreator<ComponentDisplay>(ConfiguredColorIdsList);
        }

        private void ColorIdSelected(object sender, EventArgs e)
        {
            var selectedItem = (ComponentDisplay)(ConfiguredColorIdsList.SelectedItem);
            if (selectedItem is not null)
            {
                var loadedItem = GetLoadedDisplay<ComponentDisplay>(ColorIdConfig, ConfiguredColorIdsList);
                // Leaving an edited component that fails recursive validation restores the
                // previous selection.
                if (loadedItem is not null && selectedItem != loadedItem && !ColorIdConfig.InputValidationRecursive(true))
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredColorIdsList.SelectedItem = loadedItem;
                    return;
                }

                if (selectedItem.IsCreator)
                {
                    // A new component is only offered ids that no existing component uses.
                    ColorIdConfig.InitializeNewComponent(GetAvailableColorIds());
                }
                else if (selectedItem.IsPlaceholder)
                {
                    ColorIdConfig.SetAsPlaceholder();
                }
                else
                {
                    // The component's own id is kept in the list, so the editor can keep it while
                    // other used ids stay excluded.
                    ColorIdConfig.SetComponent(selectedItem.Component, GetAvailableColorIds(selectedItem.Component.ColorId));
                }

                RefreshBindings();
            }
        }

        /// <summary>
        /// Returns TotalColorIds minus every id in use, except selectedColorId. For example, with
        /// total ids A, B and C, components using A and B, and B selected, only A is removed,
        /// giving B and C. With no selection, the result is C.
        /// </summary>
        private List<ColorComponentIds> GetAvailableColorIds(ColorComponentIds? selectedColorId = null)
        {
            if (ConfiguredSupportData is null)
            {
                // Returns an empty list before any support data is assigned, which makes
                // AddChildEnabled false during construction.
                return new List<ColorComponentIds>();
            }

            // Works on a clone, so the removals below leave TotalColorIds intact.
            var availableComponentIds = ObjectCopier.Clone(TotalColorIds);
            foreach (var component in ConfiguredSupportData.SupportedColorComponents)
            {
                if (component.ColorId != selectedColorId)
                {
                    // List.Remove drops only the first matching entry and ignores ids that are not
                    // present.
                    availableComponentIds.Remove(component.ColorId);
                }
            }
            return availableComponentIds;
        }

        private void UpdateComponentDisplays(bool noEvents = false, ColorComponent? selectedComponent = null)
        {
            // AddChildEnabled is evaluated at the time of the call, so the list is rebuilt with
            // the add state current at that moment.
            UpdateDisplays<ComponentDisplay, ColorComponent>(ConfiguredColorIdsList, ConfiguredSupportData.SupportedColorComponents, AddChildEnabled, ColorIdSelected, noEvents, selectedComponent);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            base.Panel_SizeChanged(sender, e);
        }
    }

    public class ComponentDisplay : NestedDisplayBase
    {
        public ColorComponent Component
        {
            get
            {
                // The cast throws if BaseItem is not a ColorComponent.
                return (ColorComponent)BaseItem;
            }
        }

        public override string DisplayName { get; set; } = "Component";
    }
}
