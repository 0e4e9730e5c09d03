/*
 * Provides an editor for one target firmware version entry inside a version configuration parent.
 * Assigning the configured instance replaces the working instance with a clone of it, so the
 * user's edits never touch the configured object directly. Each new working instance rebuilds the
 * generic parameter list that edits it and refreshes bindings. Add and Apply copy the working
 * properties back onto the configured object, then tell the parent to add or update it. Cancel
 * either leaves add mode through the parent or restores the working copy from the configured one.
 */
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace EmulatorFrontendWpf.Controls.CommandParameters.Version
{
    /// <summary>
    /// Interaction logic for VersionTargetFirmwareVersionConfig.xaml
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S101:Types should be named in PascalCase", Justification = "Ack")]
    public partial class VersionTargetFirmwareVersionConfig: NestedControlBase, INestedControlWithButtons
    {
        public override VersionConfig ParentControl => (VersionConfig)base.ParentControl;

        public NestedControlDefaultButtons DefaultButtons => Buttons;

        public Zats.Services.TargetFirmwareVersion ConfiguredTargetFirmwareVersion
        {
            get => (Zats.Services.TargetFirmwareVersion)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Routing through the working setter clones the new configured instance and
                // rebuilds the editing controls for it.
                WorkingTargetFirmwareVersion = ConfiguredTargetFirmwareVersion;
            }
        }

        public Zats.Services.TargetFirmwareVersion WorkingTargetFirmwareVersion
        {
            get => (Zats.Services.TargetFirmwareVersion)WorkingNestedInstance;
            set
            {
                // Edits made in the generated controls land on this clone until Add or Apply
                // copies them back.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                GenerateTargetFirmwareVersionControls();
                RefreshBindings();
            }
        }

        public VersionTargetFirmwareVersionConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
        }

        public void SetTargetFirmwareVersion(Zats.Services.TargetFirmwareVersion configuredTargetFirmwareVersion)
        {
            AddMode = false;
            ConfiguredTargetFirmwareVersion = configuredTargetFirmwareVersion;
        }

        public void InitializeNewTargetFirmwareVersion(int newId)
        {
            AddMode = true;
            // A placeholder built with (0, 0), tagged with the caller's id, which becomes the
            // configured instance only when Add is clicked.
            ConfiguredTargetFirmwareVersion = new Zats.Services.TargetFirmwareVersion(0, 0)
            {
                NestedId = newId
            };
        }

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            // A failed validation leaves both instances unchanged.
            if (InputValidationWithToolTip((System.Windows.Controls.Button)sender))
            {
                AddInstance();
            }
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((System.Windows.Controls.Button)sender))
            {
                ApplyInstance();
            }
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("Target Firmware Version"))
            {
                // Removes the configured object, not the working clone being edited.
                ParentControl.RemoveTargetFirmwareVersion(ConfiguredTargetFirmwareVersion);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (AddMode)
            {
                DiscardChanges = true;

                // Switch to a default item:
                ParentControl.ResetItemSelection(InstanceType);
            }
            else
            {
                // Reassigning re-clones the configured values and rebuilds the controls,
                // discarding unsaved edits.
                WorkingTargetFirmwareVersion = ConfiguredTargetFirmwareVersion;
            }
        }

        private void GenerateTargetFirmwareVersionControls()
        {
            // Clearing first keeps exactly one parameter list at index 0, which the following cast
            // relies on.
            TargetFirmwareTargetsConfigParams.Children.Clear();
            TargetFirmwareTargetsConfigParams.Children.Insert(0, new GenericParameterList<Zats.Services.TargetFirmwareVersion>(WorkingTargetFirmwareVersion, CommandClassModel, Mode));
            GenericParameters = (IParameterList)(TargetFirmwareTargetsConfigParams.Children[0]);
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Copies property values onto the existing configured object rather than replacing it,
            // so the object handed to the parent keeps its identity.
            ObjectCopier.CopyProperties(WorkingTargetFirmwareVersion, ConfiguredTargetFirmwareVersion);
            AddMode = false;
            ParentControl.AddTargetFirmwareVersion(ConfiguredTargetFirmwareVersion, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            ObjectCopier.CopyProperties(WorkingTargetFirmwareVersion, ConfiguredTargetFirmwareVersion);
            ParentControl.UpdateTargetFirmwareVersion();
        }
    }
}
