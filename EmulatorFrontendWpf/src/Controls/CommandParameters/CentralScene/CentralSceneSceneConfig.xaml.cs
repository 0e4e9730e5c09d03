/*
 * Edits a single Central Scene scene for the parent CentralSceneConfig. It holds ConfiguredScene,
 * the object stored in the parent's list, and WorkingScene, a clone that the generated parameter
 * list edits. Add and Apply copy the working values into the configured object and then notify the
 * parent. Cancel either restores the working copy or, in add mode, discards it. Assigning
 * ConfiguredScene resets WorkingScene, which clones the scene and rebuilds the parameter controls.
 */
using System.Windows;
using System.Windows.Controls;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.CentralScene
{
    /// <summary>
    /// Interaction logic for CentralSceneSceneConfig.xaml
    /// </summary>
    public partial class CentralSceneSceneConfig : NestedControlBase, INestedControlWithButtons
    {
        public override CentralSceneConfig ParentControl
        {
            get
            {
                // The cast throws unless the parent is a CentralSceneConfig.
                return (CentralSceneConfig)base.ParentControl!;
            }
        }

        public NestedControlDefaultButtons DefaultButtons
        {
            get
            {
                return Buttons;
            }
        }

        public new SceneData? ConfiguredScene
        {
            get
            {
                return (SceneData)ConfiguredNestedInstance;
            }
            set
            {
                ConfiguredNestedInstance = value;
                // Each new configured scene replaces any unsaved edits with a fresh clone.
                WorkingScene = ConfiguredScene;
            }
        }

        public new SceneData? WorkingScene
        {
            get
            {
                return (SceneData)WorkingNestedInstance;
            }
            set
            {
                // Edits go to a clone, so the configured scene only changes on Add or Apply.
                WorkingNestedInstance = ObjectCopier.Clone(value);
                GenerateSceneControls();
                RefreshBindings();
            }
        }


        public CentralSceneSceneConfig()
        {
            InitializeComponent();
            DefaultButtons.ParentControl = this;
        }

        public void SetScene(SceneData configuredScene)
        {
            AddMode = false;
            ConfiguredScene = configuredScene;
        }

        public void InitializeNewScene(int newId)
        {
            AddMode = true;
            // The new scene carries only its id. It reaches the parent's list only through
            // AddInstance.
            ConfiguredScene = new SceneData { NestedId = newId };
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
            if (ConfirmDeletion("Scene"))
            {
                // The parent removes the scene and rebuilds its list.
                ParentControl.RemoveScene(ConfiguredScene);
            }
        }

        public void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (!AddMode)
            {
                // For an existing scene, Cancel resets the working copy from the configured one.
                WorkingScene = ConfiguredScene;
            }
            else
            {
                // A scene that was never added has nothing to restore, so its changes are
                // discarded and the parent's selection is reset.
                DiscardChanges = true;
                ParentControl.ResetItemSelection(InstanceType);
            }
        }

        private void GenerateSceneControls()
        {
            SceneConfigParams.Children.Clear();
            // The list is cleared before inserting, so the parameter list is the only child at
            // index 0, where GenericParameters reads it.
            SceneConfigParams.Children.Insert(0, new GenericParameterList<SceneData>(WorkingScene, CommandClassModel, Mode)
            {
                TriggerCommandClassDataBackendUpdate = (sceneData) =>
                {
                    // The backend update works on a clone of the parent's support data, with the
                    // working scene replaced by the new values. The parent's own data object is
                    // not modified here.
                    var newSupportData = ObjectCopier.Clone(ParentControl.ConfiguredSupportData);
                    NestedControlUtils.ReplaceItem(newSupportData.Scenes, WorkingScene, sceneData);
                    CCSupportUtils.UpdateBackendCommandClassSupportData(CommandClassModel, newSupportData);
                },
            });
            GenericParameters = (IParameterList)SceneConfigParams.Children[0];
        }

        protected override void AddInstance(bool switchToInstance = true)
        {
            // Values are copied onto the existing ConfiguredScene object, so the object handed to
            // the parent is the same one this editor keeps.
            ObjectCopier.CopyProperties(WorkingScene, ConfiguredScene);
            // AddMode is cleared before AddScene, because the parent's AddChildButtonEnabled reads
            // it during the refresh.
            AddMode = false;
            ParentControl.AddScene(ConfiguredScene, switchToInstance);
        }

        protected override void ApplyInstance()
        {
            // ConfiguredScene is already in the parent's Scenes list, so copying into it is
            // enough, and the parent only redraws.
            ObjectCopier.CopyProperties(WorkingScene, ConfiguredScene);
            ParentControl.UpdateScene();
        }
    }
}
