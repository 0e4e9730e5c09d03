/*
 * Edits the list of scenes in a Central Scene support data object. It pairs the scene list box
 * with a single child scene editor. Choosing an entry runs SceneSelected, which loads that scene
 * into the editor, starts a new scene, or shows a placeholder. The editor calls back AddScene,
 * RemoveScene or UpdateScene, which change Scenes and rebuild the list. The constructor must
 * register the child and call SetAsParent before assigning ConfiguredSupportData, because that
 * setter rebuilds the list at once.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using EmulatorFrontendWpf.Controls.Metadata;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils;
using EmulatorFrontendWpf.Utils.CommonBindings;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;

namespace EmulatorFrontendWpf.Controls.CommandParameters.CentralScene
{
    /// <summary>
    /// Interaction logic for CentralSceneConfig.xaml
    /// </summary>
    public partial class CentralSceneConfig : NestedControlBase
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
                // Every mode change refreshes the bindings, so the controls follow the new mode
                // straight away.
                RefreshBindings();
            }
        }

        public override CommandClassModel? CommandClassModel { get; set; }

        public new CentralSceneSupportData? ConfiguredSupportData
        {
            get
            {
                // The getter casts whatever the base class holds, so SupportDataInstance must be a
                // CentralSceneSupportData or null.
                return (CentralSceneSupportData)SupportDataInstance;
            }
            set
            {
                SupportDataInstance = value;
                // The value must be non-null, since its Scenes list is read here. The first scene
                // is preselected, or nothing when the list is empty.
                UpdateScenesDisplays(false, ConfiguredSupportData.Scenes.FirstOrDefault());
                RefreshBindings();
            }
        }

        public override bool AddChildButtonEnabled
        {
            get
            {
                // The add button stays disabled while the child editor is already building a new
                // scene, so only one unsaved scene exists at a time.
                return AddChildEnabled && SceneConfig is not null && !SceneConfig.AddMode;
            }
        }

        public CentralSceneConfig(CentralSceneSupportData centralSceneSupportData, CommandClassModel? commandClassModel, NestedControlUtils.ControlMode mode = NestedControlUtils.ControlMode.Configure)
        {
            CommandClassModel = commandClassModel;
            Mode = mode;
            InitializeComponent();

            // Registers the list box and the child editor as the pair that handles SceneData
            // items.
            ChildControls.Add(new NestedChildDefinition(typeof(SceneData), ConfiguredScenesList, SceneConfig, true));

            SetAsParent();
            Tag = "Scenes";
            ConfiguredSupportData = centralSceneSupportData;
        }

        public void RemoveScene(SceneData scene)
        {
            // The list is rebuilt with the default arguments, so events are allowed and no scene
            // is passed for selection.
            NestedControlUtils.RemoveItemAdjustIds(ConfiguredSupportData.Scenes, scene);
            UpdateScenesDisplays();
        }

        public void AddScene(SceneData configuredScene, bool switchToInstance)
        {
            ConfiguredSupportData.Scenes.Add(configuredScene);
            // When switching, events stay on and the new scene is selected. Otherwise events are
            // suppressed and no scene is passed, so the editor is not reloaded.
            UpdateScenesDisplays(!switchToInstance, switchToInstance ? configuredScene : null);
        }

        public void UpdateScene()
        {
            // Rebuilds with noEvents set to true, so the edited scene's selection does not trigger
            // SceneSelected again.
            UpdateScenesDisplays(true);
        }

        public void ChildAdd_Click(object sender, RoutedEventArgs e)
        {
            // Selecting the creator entry leads to SceneSelected's IsCreator branch if that
            // handler runs for this change.
            ConfiguredScenesList.SelectedItem = GetInstanceCreator<SceneDisplay>(ConfiguredScenesList);
        }

        private void SceneSelected(object sender, EventArgs e)
        {
            var selectedItem = (SceneDisplay)(ConfiguredScenesList.SelectedItem);
            if (selectedItem is not null)
            {
                var loadedItem = GetLoadedDisplay<SceneDisplay>(SceneConfig, ConfiguredScenesList);
                // Leaving an edited scene that fails recursive validation puts the old selection
                // back, so the invalid edits are not lost.
                if (loadedItem is not null && selectedItem != loadedItem && !SceneConfig.InputValidationRecursive(true))
                {
                    Notify("Please fix any validation errors in child instances before switching instances!");
                    ConfiguredScenesList.SelectedItem = loadedItem;
                    return;
                }

                if (selectedItem.IsCreator)
                {
                    // The new id is one above the highest existing NestedId. For example, ids 1, 2
                    // and 5 give 6, and an empty list gives 1.
                    var newId = ConfiguredSupportData.Scenes.Any() ? ConfiguredSupportData.Scenes.Max(x => x.NestedId) + 1 : 1;
                    SceneConfig.InitializeNewScene(newId);
                }
                else if (selectedItem.IsPlaceholder)
                {
                    SceneConfig.SetAsPlaceholder();
                }
                else
                {
                    SceneConfig.SetScene(selectedItem.Scene);
                }

                RefreshBindings();
            }
        }

        private void UpdateScenesDisplays(bool noEvents = false, SceneData? selectedScene = null)
        {
            UpdateDisplays<SceneDisplay, SceneData>(ConfiguredScenesList, ConfiguredSupportData.Scenes, AddChildEnabled, SceneSelected, noEvents, selectedScene);
        }

        private void Panel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only forwards to the base handler, which gives the XAML a handler on this class.
            base.Panel_SizeChanged(sender, e);
        }
    }

    public class SceneDisplay : NestedDisplayBase
    {
        public SceneData Scene
        {
            get
            {
                // The cast throws if BaseItem is not a SceneData.
                return (SceneData)BaseItem;
            }
        }

        public override string DisplayName { get; set; } = "Scene";
    }
}
