/*
 * Edits one color component of a color switch inside its parent ColorSwitchConfig panel. The
 * control keeps two instances: the configured component held by the parent and a cloned working
 * copy that the generated parameter list and the bindings edit. Assigning ConfiguredComponent
 * replaces the working copy, which rebuilds the parameter list and refreshes bindings. Add and
 * Apply copy the working copy's properties back into the configured instance and notify the
 * parent. Cancel either drops a component that was never added or reloads the working copy from
 * the configured one.
 */
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.Utils.ControlUtils.Validation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.ColorSwitch
{
    /// <summary>
    /// Interaction logic for ColorSwitchColorIdConfig.xaml
    /// </summary>
    public partial class ColorSwitchColorIdConfig : NestedControlBase, INestedControlWithButtons
    {
        public override ColorSwitchConfig ParentControl => (ColorSwitchConfig)base.ParentControl;

        public NestedControlDefaultButtons DefaultButtons => Buttons;

        #region Properties

        public ColorComponent ConfiguredComponent { 
            get => (ColorComponent)ConfiguredNestedInstance; 
            set 
            {
                ConfiguredNestedInstance = value;
                // Going through the WorkingComponent setter means the working copy is always a
                // clone with freshly built controls, so edits never reach the configured instance
                // until Add or Apply.
                WorkingComponent = ConfiguredComponent;
            }
        }
        public ColorComponent WorkingComponent {
            get => (ColorComponent)WorkingNestedInstance;
            set
            {
                // The clone is stored first because GenerateComponentControls builds the parameter
                // list around WorkingComponent; bindings are refreshed only after that list
                // exists.
                WorkingNestedInstance = value.Clone();
                GenerateComponentControls();
                RefreshBindings();
            }
        }

        public List<ColorComponentIds> AvailableColorIds
        {
            get;
            set;
        } = new List<ColorComponentIds>();

        public bool IsConfigMode { 
            get => Mode == NestedControlUtils.ControlMode.Configure; 
        }

        #endregion

        public ColorSwitchColorIdConfig() : base()
        {
            InitializeComponent();

            DefaultButtons.ParentControl = this;

            // Names of the properties the XAML binds to, registered with the base class so they
            // can be refreshed when the working copy changes.
            DataboundControlProperties.Add("AvailableColorIds");
            DataboundControlProperties.Add("WorkingComponent");
            DataboundControlProperties.Add("IsConfigMode");
        }

        public void SetComponent(ColorComponent configuredComponent, List<ColorComponentIds> availableColorIds)
        {
            AddMode = false;
            // The id list is assigned before the component so that the rebuild and binding refresh
            // triggered by ConfiguredComponent already see the new list.
            AvailableColorIds = availableColorIds;
            ConfiguredComponent = configuredComponent;
        }

        public void InitializeNewComponent(List<ColorComponentIds> availableColorIds)
        {
            AddMode = true;
            AvailableColorIds = availableColorIds;
            // A new component starts as Warm_white; when any ids are offered, the first list entry
            // is then selected, and with an empty list the placeholder id stays.
            ConfiguredComponent = new ColorComponent(ColorComponentIds.Warm_white);
            if (AvailableColorIds.Any())
            {
                AvailableColorIdsList.SelectedIndex = 0;
            }
        }

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
            {
                AddInstance();
            }
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
            {
                ApplyInstance();
            }
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("Color Component"))
            {
                // The configured instance is removed, not the working clone, because that is the
                // object the parent was given.
                ParentControl.RemoveComponent(ConfiguredComponent);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (AddMode)
            {
                // In add mode the parent has not received the component yet, so the edit is
                // discarded and the parent's selection reset instead of reloading.
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
            else
            {
                WorkingComponent = ConfiguredComponent;
            }
        }

        private void GenerateComponentControls()
        {
            ComponentConfigParams.Children.Clear();
            // The list edits WorkingComponent directly, so its changes land on the clone; the
            // forced label width of 90 aligns its labels with this control's layout.
            ComponentConfigParams.Children.Insert(0, new GenericParameterList<ColorComponent>(WorkingComponent, CommandClassModel, Mode));
            GenericParameters = (IParameterList)ComponentConfigParams.Children[0];
            GenericParameters.ForceLabelWidth(90);
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Properties are copied into the existing configured object rather than replacing it,
            // so the parent receives the same reference created in SetComponent or
            // InitializeNewComponent; clearing AddMode makes a later Cancel reload instead of
            // discard.
            ObjectCopier.CopyProperties(WorkingComponent, ConfiguredComponent);
            AddMode = false;
            ParentControl.AddComponent(ConfiguredComponent, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            ObjectCopier.CopyProperties(WorkingComponent, ConfiguredComponent);
            ParentControl.UpdateComponent();
        }
    }
}
