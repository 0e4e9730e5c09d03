/*
 * Edits one association group destination, with node id and end point inputs, inside a parent
 * AssociationGroupConfig. The control keeps two objects: the configured destination, which the
 * parent holds, and a cloned working copy bound to the inputs. Edits stay in the working copy
 * until Add or Apply copy its properties back onto the configured object and notify the parent.
 * Cancel either restores the working copy from the configured one or, in add mode, asks the parent
 * to reset its selection. SetDestination or InitializeNewDestination set AddMode and load the
 * destination before any editing.
 */
using Zats.Services;
using static Zats.Services.AssociationGroupEx;
using System.Windows.Controls.Primitives;
using System.Windows;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Manager;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;

namespace EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo
{
    /// <summary>
    /// Interaction logic for AssociationGroupDestinationConfig.xaml
    /// </summary>
    public partial class AssociationGroupDestinationConfig : NestedControlBase, INestedControlWithButtons
    {
        public override AssociationGroupConfig ParentControl => (AssociationGroupConfig)base.ParentControl;

        public NestedControlDefaultButtons DefaultButtons => Buttons;

        public bool McaSupported => ParentControl != null && ParentControl.McaSupported;

        /// <summary>
        /// Setting the configured destination also rebuilds the working copy from it, so any
        /// unapplied edits are discarded.
        /// </summary>
        public new NodeIdEx ConfiguredDestination
        {
            get { return (NodeIdEx)ConfiguredNestedInstance; }
            set
            {
                ConfiguredNestedInstance = value;
                WorkingDestination = ConfiguredDestination;
            }
        }

        public new NodeIdEx WorkingDestination
        {
            get { return (NodeIdEx)WorkingNestedInstance; }
            set
            {
                // Cloning keeps input edits away from the configured destination until Add or
                // Apply. The bindings are then refreshed so the inputs show the new copy.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                RefreshBindings();
            }
        }

        /// <summary>
        /// InstanceLoaded is tested first, so WorkingDestination is not read before a destination
        /// has been loaded.
        /// </summary>
        public bool EndPointSelectionEnabled => InstanceLoaded && WorkingDestination.IsMultiChannel && McaSupported;

        public override bool AddEnabled => Mode != ControlMode.View;                // Only off between deviceViews

        public override bool RemoveEnabled => Mode != ControlMode.View && !AddMode;   // Only off between deviceViews and during Add

        public Visibility EndPointSelectionVisibility => EndPointSelectionEnabled ? Visibility.Visible : Visibility.Collapsed;

        #region Constructor, Initializers
        public AssociationGroupDestinationConfig()
        {
            InitializeComponent();

            DefaultButtons.ParentControl = this;

            ValidatedInputs.Add("Node Id", nodeId);
            ValidatedInputs.Add("End Point Id", endPointId);

            DataboundControlProperties.Add("WorkingDestination");
            DataboundControlProperties.Add("McaSupported");
            DataboundControlProperties.Add("EndPointSelectionVisibility");
        }

        public void SetDestination(NodeIdEx configuredDestination)
        {
            AddMode = false;

            ConfiguredDestination = configuredDestination;
        }

        public void InitializeNewDestination(int newId)
        {
            AddMode = true;

            // A new destination starts with these fixed constructor values and carries the
            // NestedId passed in by the caller.
            ConfiguredDestination = new NodeIdEx((byte)1, (byte)0, true) { NestedId = newId };
        }
        #endregion

        #region ApplyNestedInstance Methods
        protected override void AddInstance(bool switchToInstance = true)
        {
            // The working values are copied into the existing configured object rather than
            // replacing it, so the parent receives the same object that InitializeNewDestination
            // or SetDestination loaded.
            ObjectCopier.CopyProperties(WorkingDestination, ConfiguredDestination);

            // AddMode is cleared before the parent is called. If the parent switches to the new
            // instance, this control is therefore no longer in add mode.
            AddMode = false;        // Either way, enter with AddMode off

            ParentControl.AddDestination(ConfiguredDestination, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // Apply changes the configured object in place. UpdateDestination receives no
            // argument, so the parent works from the object it already holds.
            ObjectCopier.CopyProperties(WorkingDestination, ConfiguredDestination);

            ParentControl.UpdateDestination();
        }
        #endregion

        #region Events
        public void Add_Click(object sender, RoutedEventArgs e)
        {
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
            if (ConfirmDeletion("Destination"))
            {
                // The configured object is passed, not the working copy, because the configured
                // object is the one the parent holds.
                ParentControl.RemoveDestination(ConfiguredDestination);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Outside add mode, Cancel re-clones the configured destination and drops the edits.
            // In add mode there is nothing to restore, so the parent's selection is reset instead.
            if (!AddMode)
            {
                WorkingDestination = ConfiguredDestination;
            }
            else
            {
                DiscardChanges = true;      // Hack to disable SelectionChange.
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        // Local hack, because trigger on isMultichannel does not get third parameter.
        private void MultiChannelChanged(object sender, RoutedEventArgs e)
        {
            // EndPointSelectionVisibility is derived from IsMultiChannel, so its change is raised
            // by hand whenever the multi-channel input changes.
            RaisePropertyChanged("EndPointSelectionVisibility");
            endPointId.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateTarget();       // Force clear appropriate for hidden TextBox
        }
        #endregion
    }
}
