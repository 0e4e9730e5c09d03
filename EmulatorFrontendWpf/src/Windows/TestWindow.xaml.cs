/*
 * Hosts one nested command-class configuration control, chosen by which constructor overload is
 * called. Each constructor builds a fixed data set of one kind (multilevel sensor types, sound
 * switch tones, association groups or central scenes). It stores that set in the matching public
 * property, sets the title and adds the matching config control to ContentPanel in Configure mode.
 * Every control gets the first supported command class of the first endpoint of the first open
 * device data model as its parent.
 */
using EmulatorFrontendWpf.Controls;
using EmulatorFrontendWpf.Controls.CommandParameters.AssociationGroupInfo;
using EmulatorFrontendWpf.Controls.CommandParameters.CentralScene;
using EmulatorFrontendWpf.Controls.CommandParameters.MultilevelSensor;
using EmulatorFrontendWpf.Controls.CommandParameters.SoundSwitch;
using EmulatorFrontendWpf.Manager;
using EmulatorFrontendWpf.Models;
using EmulatorFrontendWpf.Utils.ControlUtils;
using EmulatorFrontendWpf.ViewModels;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Zats.Services;

namespace EmulatorFrontendWpf.Windows
{
    /// <summary>
    /// Interaction logic for TestWindow.xaml
    /// </summary>
    public partial class TestWindow : Window
    {
        /// <summary>
        /// Each constructor sets exactly one of these four properties, so on any instance the other
        /// three stay null.
        /// </summary>
        public List<MultilevelSensorType> ConfiguredList { get; set; }
        public SoundSwitchSupportData ConfiguredSwitch { get; set; }
        public AssociationSupportData ConfiguredAssociation { get; set; }
        public CentralSceneSupportData ConfiguredCentralScene { get; set; }

        /// <summary>
        /// Builds three sensor types, the second with two scales and the third with three, and
        /// every scale carries Precision 2 and a preset Value.
        /// </summary>
        public TestWindow(List<MultilevelSensorType> configuredList) {

            // Fake config list, should be handled by control no mater what is configured or not
            configuredList = new List<MultilevelSensorType>
            {
                new MultilevelSensorType(
                    "Solar radiation",
                    10, //0x0A
                    new List<MultilevelSensorScale>
                    {
                        new MultilevelSensorScale("Watt per square meter (W/m2)", 0, 0) //0x00
                        {
                            Precision = 2, //Fake Test
                            Value = 12.34 //Fake Test
                        }
                    },
                    0),
                new MultilevelSensorType(
                    "Power",
                    4, //0x04
                    new List<MultilevelSensorScale>
                        {
                            new MultilevelSensorScale("Watt (W)", 0, 0) //0x00
                            {
                                Precision = 2, //Fake Test
                                Value = 12.34 //Fake Test
                            },
                            new MultilevelSensorScale("Btu/h", 1, 0) //0x01
                            {
                                Precision = 2, //Fake Test
                                Value = 23.45 //Fake Test
                            }
                        },
                    0),
                new MultilevelSensorType(
                    "Seismic magnitude",
                    26, //0x1A
                    new List<MultilevelSensorScale>
                        {
                            new MultilevelSensorScale("Local", 0, 0) //0x00
                            {
                                Precision = 2, //Fake Test
                                Value = 12.34 //Fake Test
                            },
                            new MultilevelSensorScale("Moment", 1, 0) //0x01
                            {
                                Precision = 2, //Fake Test
                                Value = 23.45 //Fake Test
                            },
                            new MultilevelSensorScale("Body Wave", 3, 0) //0x03
                            {
                                Precision = 2, //Fake Test
                                Value = 34.56 //Fake Test
                            }
                        },
                    0)
            };
            // The control added below reads the list through this property, which is set before
            // the window is initialized.
            ConfiguredList = configuredList;

            // InitializeComponent must run before ContentPanel is used, because the XAML-generated
            // field is null until then.
            InitializeComponent();

            Title = "MultilevelSensor";

            // This throws InvalidOperationException if no device data model is open or the first
            // has no endpoints. The null-conditional operators only turn a null endpoint or null
            // SupportedCommandClasses into a null parent, and an empty SupportedCommandClasses
            // list still throws from the last First().
            CommandClassModel parentControl = EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsOpen
                .First()
                .EndPoints
                .First()
                ?.SupportedCommandClasses?
                .First(); //Fake Test

            // Configure mode is passed to every control this window hosts, together with the list
            // instance held by ConfiguredList.
            ContentPanel.Children.Add(new MultilevelSensorConfig(ConfiguredList, parentControl, NestedControlUtils.ControlMode.Configure));
        }

        public TestWindow(SoundSwitchSupportData configuredSwitch)
        {
            // Four tones with ids 0x01 to 0x04, whose second constructor argument runs 1 to 4
            // alongside them and whose names follow the same numbering.
            configuredSwitch = new SoundSwitchSupportData
            {
                Tones = new List<SoundSwitchTone>
                {
                    new SoundSwitchTone(0x01, 1, "tone1"),
                    new SoundSwitchTone(0x02, 2, "tone2"),
                    new SoundSwitchTone(0x03, 3, "tone3"),
                    new SoundSwitchTone(0x04, 4, "tone4")
                }
            };
            // SoundSwitchConfig below receives this same object.
            ConfiguredSwitch = configuredSwitch;

            InitializeComponent();

            Title = "SoundSwitch";

            CommandClassModel parentControl = EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsOpen
                .First()
                .EndPoints
                .First()
                ?.SupportedCommandClasses?
                .First(); //Fake Test

            ContentPanel.Children.Add(new SoundSwitchConfig(ConfiguredSwitch, parentControl, NestedControlUtils.ControlMode.Configure));
        }

        public TestWindow(AssociationSupportData configuredAssociation)
        {
            // Three association groups numbered 0x01 to 0x03, each with an AgiProfile whose two
            // arguments equal the group number. Each group also has three command class and
            // command id pairs that share one command class value.
            configuredAssociation = new AssociationSupportData()
            {
                AssociationGroups = new List<AssociationGroupEx>()
                {
                    new AssociationGroupEx(0x01, 1, "Group1",new AgiProfile(1, 1), new List<AgiCommandClassAndCommandId>()
                    {
                        new AgiCommandClassAndCommandId(0x85, 0x06),
                        new AgiCommandClassAndCommandId(0x85, 0x03),
                        new AgiCommandClassAndCommandId(0x85, 0x0C)
                    }),
                    new AssociationGroupEx(0x02, 1, "Group2",new AgiProfile(2, 2), new List<AgiCommandClassAndCommandId>()
                    {
                        new AgiCommandClassAndCommandId(0x25, 0x02),
                        new AgiCommandClassAndCommandId(0x25, 0x03),
                        new AgiCommandClassAndCommandId(0x25, 0x01)
                    }),
                    new AssociationGroupEx(0x03, 1, "Group3",new AgiProfile(3, 3), new List<AgiCommandClassAndCommandId>()
                    {
                        new AgiCommandClassAndCommandId(0x32, 0x01),
                        new AgiCommandClassAndCommandId(0x32, 0x02),
                        new AgiCommandClassAndCommandId(0x32, 0x04)
                    })
                }
            };
            // Groups are addressed by list index, so this depends on the three groups created
            // above. Each group gets three node entries whose second argument matches the group
            // number, and only the middle entry has its flag set to true.
            configuredAssociation.AssociationGroups[0].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx>()
            {
                new AssociationGroupEx.NodeIdEx(1, 1, false),
                new AssociationGroupEx.NodeIdEx(2, 1, true),
                new AssociationGroupEx.NodeIdEx(3, 1, false),
            };
            configuredAssociation.AssociationGroups[1].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx>()
            {
                new AssociationGroupEx.NodeIdEx(1, 2, false),
                new AssociationGroupEx.NodeIdEx(2, 2, true),
                new AssociationGroupEx.NodeIdEx(3, 2, false),
            };
            configuredAssociation.AssociationGroups[2].AssociatedNodeIds = new List<AssociationGroupEx.NodeIdEx>()
            {
                new AssociationGroupEx.NodeIdEx(1, 3, false),
                new AssociationGroupEx.NodeIdEx(2, 3, true),
                new AssociationGroupEx.NodeIdEx(3, 3, false),
            };
            ConfiguredAssociation = configuredAssociation;

            // Here the parent lookup runs before InitializeComponent; it touches no XAML element,
            // so this order works as well as the one in the other constructors.
            CommandClassModel parentControl = EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsOpen
                .First()
                .EndPoints
                .First()
                ?.SupportedCommandClasses?
                .First(); //Fake Test

            InitializeComponent();

            Title = "Association";

            // AssociationConfig gets the group list with the node entries already attached above.
            ContentPanel.Children.Add(new AssociationConfig(ConfiguredAssociation, parentControl, NestedControlUtils.ControlMode.Configure));
        }

        public TestWindow(CentralSceneSupportData centralSceneSupportData)
        {
            // Two scenes: scene 0x01 supports one and two key presses, and scene 0x02 supports
            // three and four.
            centralSceneSupportData = new CentralSceneSupportData()
            {
                Scenes = new List<SceneData>()
                {
                    new SceneData
                    {
                        SceneNumber = 0x01,
                        SupportedKeyAttributes = new List<SceneKeyAttribute>()
                        {
                            SceneKeyAttribute.KeyPressed1Time,
                            SceneKeyAttribute.KeyPressed2Times
                        }
                    },
                    new SceneData
                    {
                        SceneNumber = 0x02,
                        SupportedKeyAttributes = new List<SceneKeyAttribute>()
                        {
                            SceneKeyAttribute.KeyPressed3Times,
                            SceneKeyAttribute.KeyPressed4Times
                        }
                    }
                }
            };
            ConfiguredCentralScene = centralSceneSupportData;

            InitializeComponent();
            Title = "Central Scene";
            // The same first-device, first-endpoint, first-command-class lookup as in the other
            // constructors, with the same exceptions on empty collections.
            CommandClassModel parentControl = EmulatorFrontendManager.Instance.DeviceDataModels.DeviceDataModelsOpen
                .First()
                .EndPoints
                .First()
                ?.SupportedCommandClasses?
                .First(); //Fake Test
            // CentralSceneConfig reads the scenes through ConfiguredCentralScene, which was set
            // before InitializeComponent.
            ContentPanel.Children.Add(new CentralSceneConfig(ConfiguredCentralScene, parentControl, NestedControlUtils.ControlMode.Configure));
        }
    }
}
