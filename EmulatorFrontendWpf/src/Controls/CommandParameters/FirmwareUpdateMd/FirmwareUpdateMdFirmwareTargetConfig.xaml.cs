/*
 * Edits one firmware target for FirmwareUpdateMdConfig by keeping two objects: the configured
 * target that sits in the parent's list, and a cloned working copy bound to the generated
 * parameter controls. Every edit goes to the clone. Add and Apply copy its properties onto the
 * configured object and then notify the parent, so the list keeps the same object. Cancel either
 * re-clones the configured target or, in add mode, discards the new one.
 */
using System.Windows;
using System.Windows.Controls;
using ZWave;
using ZWave.Enums;

using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.FirmwareUpdateMd
{
    public partial class FirmwareUpdateMdFirmwareTargetConfig : NestedControlBase, INestedControlWithButtons
    {
        public override FirmwareUpdateMdConfig ParentControl => (FirmwareUpdateMdConfig)base.ParentControl;
        public NestedControlDefaultButtons DefaultButtons => Buttons;
        public FirmwareTarget ConfiguredFirmwareTarget
        {
            get => (FirmwareTarget)ConfiguredNestedInstance;
            set
            {
                ConfiguredNestedInstance = value;
                // Setting the configured target always replaces the working copy with a fresh
                // clone, which also regenerates the controls and refreshes bindings.
                WorkingFirmwareTarget = ConfiguredFirmwareTarget;
            }
        }
        public FirmwareTarget WorkingFirmwareTarget
        {
            get => (FirmwareTarget)WorkingNestedInstance;
            set
            {
                WorkingNestedInstance = value.Clone();
                GenerateFirmwareTargetControls();
                RefreshBindings();
            }
        }

        #region Initialization
        public FirmwareUpdateMdFirmwareTargetConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
        }
        #endregion

        public void SetFirmwareTarget(FirmwareTarget configuredFirmwareTarget)
        {
            // AddMode is set before the target is assigned because the assignment triggers
            // RefreshBindings, so the bindings see the right mode.
            AddMode = false;
            ConfiguredFirmwareTarget = configuredFirmwareTarget;
        }

        public void InitializeNewFirmwareTarget(int newId)
        {
            AddMode = true;
            // The byte cast keeps only the low 8 bits of the id. For example, newId 257 passes 1
            // to the constructor, while NestedId stays 257.
            ConfiguredFirmwareTarget = new FirmwareTarget((byte)newId, false, null, null) { NestedId = newId };
        }

        public void Add_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
                AddInstance();
        }

        public void Apply_Click(object sender, RoutedEventArgs e)
        {
            if (InputValidationWithToolTip((Button)sender))
                ApplyInstance();
        }

        public void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (ConfirmDeletion("Firmware Target"))
            {
                // The configured object is passed rather than the working clone, because the
                // configured object is the one held in the parent's FirmwareTargets.
                ParentControl.RemoveFirmwareTarget(ConfiguredFirmwareTarget);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!AddMode)
            {
                // Re-assigning re-clones the configured target, which throws away unsaved edits
                // and rebuilds the controls.
                WorkingFirmwareTarget = ConfiguredFirmwareTarget;
            }
            else
            {
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        private void GenerateFirmwareTargetControls()
        {
            TargetFirmwareTargetsConfigParams.Children.Clear();

            TargetFirmwareTargetsConfigParams.Children.Insert(0, new GenericParameterList<FirmwareTarget>(WorkingFirmwareTarget, CommandClassModel, Mode));
            // The inserted list is read back as GenericParameters, so that member refers to the
            // controls bound to the current working copy.
            GenericParameters = (IParameterList)TargetFirmwareTargetsConfigParams.Children[0];
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            ObjectCopier.CopyProperties(WorkingFirmwareTarget, ConfiguredFirmwareTarget);
            // AddMode is cleared before the parent is notified, so the parent's
            // AddChildButtonEnabled is true again when it rebuilds and refreshes.
            AddMode = false;
            ParentControl.AddFirmwareTarget(ConfiguredFirmwareTarget, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // Copying onto the configured object instead of replacing it keeps the parent's list
            // reference valid, so UpdateFirmwareTarget only has to redraw.
            ObjectCopier.CopyProperties(WorkingFirmwareTarget, ConfiguredFirmwareTarget);
            ParentControl.UpdateFirmwareTarget();
        }
    }
}
