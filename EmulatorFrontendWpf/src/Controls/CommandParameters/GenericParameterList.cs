/*
 * Builds a WPF panel of labeled input rows from the public properties of an arbitrary object by
 * reading each property's attributes through reflection. Assigning HandledObject runs the
 * generation. A ParameterSeparatorAttribute adds a separator row, a CustomDataParameterAttribute
 * adds an input row whose kind follows its UiControl, and an XmlDataParameterAttribute aborts with
 * an exception. Both row-adding attributes are honoured only when CommandClassModel.Version lies
 * in their MinVersion..MaxVersion range. The rows collect in UserControls, which an ItemsControl
 * created by the constructor displays and aligns to a common label width once loaded.
 * SetParameterValue and GetParameterValue let rows write and read the object's properties by name.
 */
using EmulatorFrontendWpf.Utils.ControlUtils;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using System.Reflection;
using static EmulatorFrontendWpf.Utils.ControlUtils.NestedControlUtils;
using EmulatorFrontendWpf.Models;

namespace EmulatorFrontendWpf.Controls.CommandParameters
{
    public class GenericParameterList<T> : UserControl, IParameterList
    {
        public ControlMode Mode { get; set; }
        public CommandClassModel CommandClassModel { get; set; }

        private T handledObject;
        /// <summary>
        /// Every assignment appends a fresh set of rows to UserControls; the setter does not clear
        /// the rows already there.
        /// </summary>
        public T HandledObject { 
            get => handledObject;
            set {
                handledObject = value;
                GenerateObjectControls();
            }
        }

        /// <summary>
        /// Enumerable.Max throws on an empty sequence, so reading this before any row exists raises
        /// InvalidOperationException, unlike ResizeLabels, which checks the count first.
        /// </summary>
        public double MaxLabelWidth => UserControls.Max(x => x.LabelWidth);
        public List<string> InvalidInputs { get; set; } = new();
        public ObservableCollection<IGenericLabeledRow> UserControls { get; set; } = new();
        /// <summary>
        /// Invoked by button rows between setting their bool property to true and back to false, so
        /// the handler sees the object in its pressed state.
        /// </summary>
        public Action<T> TriggerCommandClassDataBackendUpdate;
        public GenericParameterList(T handledObject, CommandClassModel commandClassModel, ControlMode mode = ControlMode.View)
        {
            // Mode and CommandClassModel must be set before HandledObject, because its setter
            // generates the rows at once and reads Mode and CommandClassModel.Version while doing
            // so.
            Mode = mode;
            CommandClassModel = commandClassModel;
            HandledObject = handledObject;
            CreateUI();
        }

        private void CreateUI()
        {
            ItemsControl parameterControl = new ItemsControl
            {
                ItemsSource = UserControls
            };
            // Waiting for Loaded lets the widths be compared after every generated row is in
            // place.
            parameterControl.Loaded += ResizeLabels;
            AddChild(parameterControl);
        }

        /// <summary>
        /// Walks properties in the order GetProperties returns them and checks every attribute on
        /// each, so one property can produce several rows, such as a separator followed by its
        /// input.
        /// </summary>
        private void GenerateObjectControls()
        {
            //Get attributes of each property
            PropertyInfo[] propInfo = HandledObject.GetType().GetProperties();
            foreach (var property in propInfo)
            {
                IEnumerable<Attribute> attributes = property.GetCustomAttributes();
                foreach (var attribute in attributes)
                {

                    //Parameter separator handling
                    if (attribute.GetType().Name == "ParameterSeparatorAttribute")
                    {
                        try
                        {
                            ParameterSeparatorAttribute parameterSeparatorAttribute = (ParameterSeparatorAttribute)attribute;
                            // Example: with Version 3, MinVersion 2 and MaxVersion 4 the row is
                            // added; with Version 5 it is skipped. The continue only moves on to
                            // the next attribute of the same property.
                            if (CommandClassModel.Version < parameterSeparatorAttribute.MinVersion || CommandClassModel.Version > parameterSeparatorAttribute.MaxVersion)
                            {
                                continue;
                            }

                            UserControls.Add(new ParameterSeparator(parameterSeparatorAttribute.Name));
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                    }

                    //CustomAttribute Handling
                    else if (attribute.GetType().Name == "CustomDataParameterAttribute")
                    {
                        try
                        {
                            CustomDataParameterAttribute parameterSupportAttribute = (CustomDataParameterAttribute)attribute;
                            if (CommandClassModel.Version < parameterSupportAttribute.MinVersion || CommandClassModel.Version > parameterSupportAttribute.MaxVersion)
                            {
                                continue;
                            }

                            // The value is passed by ref so CreatePropertyInput can replace a null
                            // byte[] or string with an empty one; the replacement changes only
                            // this local, not the property.
                            var value = property.GetValue(handledObject, null);
                            string propertyName = property.Name;
                            UserControls.Add(CreatePropertyInput(parameterSupportAttribute, property.Name, property.PropertyType, ref value));
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }

                    //Xml Data Parameter Handling
                    else if (attribute.GetType().Name == "XmlDataParameterAttribute")
                    {
                        try
                        {
                            // Any property carrying this attribute makes generation fail, and the
                            // exception leaves through the HandledObject setter and therefore
                            // through the constructor.
                            throw new Exception("XML Property Attributes are not yet supported for generic N+1 inputs!");
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the row type from the attribute's UiControl and passes each row what it needs: the
        /// current value for text boxes and list checkboxes, the property name for checkboxes,
        /// buttons and combo boxes.
        /// </summary>
        private IGenericLabeledRow CreatePropertyInput(CustomDataParameterAttribute supportParameterAttribute, string propertyName, Type propertyType, ref dynamic value)
        {
            if (propertyType == typeof(byte[]) && value == null)
            {
                value = new byte[] { };
            }
            if (propertyType == typeof(string) && value == null)
            {
                value = string.Empty;
            }

            bool enabled = false;

            switch (supportParameterAttribute.UiControl)
            {
                //TextBox (and thus already handling of any kind of type)
                case UiControl.TextBox:

                    // Whether a text row is editable depends on the display mode: Configure and
                    // Runtime each check their own EditType flag, and every other mode checks
                    // ExposedInView.
                    if(Mode == ControlMode.Configure)
                        enabled = supportParameterAttribute.EditType.HasFlag(EditType.ExposedOnlyWhenConfiguringSupport);
                    else if(Mode == ControlMode.Runtime)
                        enabled = supportParameterAttribute.EditType.HasFlag(EditType.ExposedOnlyWhenRuntimeSupport);
                    else
                        enabled = supportParameterAttribute.EditType.HasFlag(EditType.ExposedInView);


                    // The row type follows the runtime type of the value, not the declared
                    // property type. A null value of any type other than byte[] or string reaches
                    // the default case.
                    return value switch
                    {
                        bool boolValue => new GenericParameterLabeledTextInput<bool>(supportParameterAttribute, propertyName, propertyType, boolValue, this, enabled),
                        byte byteValue => new GenericParameterLabeledTextInput<byte>(supportParameterAttribute, propertyName, propertyType, byteValue, this, enabled),
                        byte[] byteArrayValue => new GenericParameterLabeledTextInput<byte[]>(supportParameterAttribute, propertyName, propertyType, byteArrayValue, this, enabled),
                        char charValue => new GenericParameterLabeledTextInput<char>(supportParameterAttribute, propertyName, propertyType, charValue, this, enabled),
                        decimal decimalValue => new GenericParameterLabeledTextInput<decimal>(supportParameterAttribute, propertyName, propertyType, decimalValue, this, enabled),
                        double doubleValue => new GenericParameterLabeledTextInput<double>(supportParameterAttribute, propertyName, propertyType, doubleValue, this, enabled),
                        float floatValue => new GenericParameterLabeledTextInput<float>(supportParameterAttribute, propertyName, propertyType, floatValue, this, enabled),
                        int intValue => new GenericParameterLabeledTextInput<int>(supportParameterAttribute, propertyName, propertyType, intValue, this, enabled),
                        long longValue => new GenericParameterLabeledTextInput<long>(supportParameterAttribute, propertyName, propertyType, longValue, this, enabled),
                        sbyte sbyteValue => new GenericParameterLabeledTextInput<sbyte>(supportParameterAttribute, propertyName, propertyType, sbyteValue, this, enabled),
                        short shortValue => new GenericParameterLabeledTextInput<short>(supportParameterAttribute, propertyName, propertyType, shortValue, this, enabled),
                        string stringValue => new GenericParameterLabeledTextInput<string>(supportParameterAttribute, propertyName, propertyType, stringValue, this, enabled),
                        uint uintValue => new GenericParameterLabeledTextInput<uint>(supportParameterAttribute, propertyName, propertyType, uintValue, this, enabled),
                        ulong ulongValue => new GenericParameterLabeledTextInput<ulong>(supportParameterAttribute, propertyName, propertyType, ulongValue, this, enabled),
                        ushort ushortValue => new GenericParameterLabeledTextInput<ushort>(supportParameterAttribute, propertyName, propertyType, ushortValue, this, enabled),
                        _ => throw new Exception($"Unsupported Value Type: {value.GetType()}!"),
                    };


                //Button
                case UiControl.Button:
                    // The button pulses the property: it is set to true, the backend update is
                    // raised with the whole object, then it is set back to false. SetValue with
                    // true requires the property to be a bool.
                    return new CommandClassEventButton(supportParameterAttribute.Name, 
                        supportParameterAttribute.Name, 
                        HandledObject, 
                        supportParameterAttribute.EditType,
                        Mode)
                    {
                        EventHandler = new Action(() => {
                            var response = HandledObject.GetType().GetProperty(propertyName);
                            if (response != null)
                            {
                                response.SetValue(HandledObject, true);
                                TriggerCommandClassDataBackendUpdate?.Invoke(HandledObject);
                                response.SetValue(HandledObject, false);
                            }
                        })
                    };


                //CheckBox
                case UiControl.RadioBox:
                    // Despite the RadioBox case name, this builds a checkbox tied to the property
                    // by name.
                    return new CommandClassCheckBox(supportParameterAttribute.Name,
                        supportParameterAttribute.Name, HandledObject, 
                        propertyName, 
                        supportParameterAttribute.EditType, 
                        Mode);

                //List: CheckBox
                case UiControl.ListCheckbox:
                    return new CommandClassListCheckbox(supportParameterAttribute.Name,
                        handledObject, 
                        value, 
                        supportParameterAttribute.EditType, 
                        Mode);

                //List: Combobox
                case UiControl.ListCombobox:
                    // The combo box gets its choices from the attribute's ItemsSource and writes
                    // the selection back through the property name.
                    return new CommandClassListCombobox(supportParameterAttribute.Name,
                        handledObject, 
                        propertyName, 
                        supportParameterAttribute.ItemsSource, 
                        supportParameterAttribute.EditType, 
                        Mode);

                default:
                    // Any UiControl value without a case above stops generation here.
                    throw new Exception($"Unsupported UiControl Type: {supportParameterAttribute.UiControl}!");
            }
        }

        /// <summary>
        /// Aligns every row's label to the widest one. Example: label widths 80, 120 and 95 all
        /// become 120. List checkbox rows still count toward the maximum but keep their own width.
        /// </summary>
        private void ResizeLabels(object sender, EventArgs e)
        {
            if(UserControls.Count == 0)
                return;
            var maxLabelWidth = UserControls.Max(x => x.LabelWidth);
            foreach (var control in UserControls)
            {
                if (control is not CommandClassListCheckbox)
                    control.SetLabelWidth(maxLabelWidth);
            }
        }

        /// <summary>
        /// The method's own type parameter T hides the class's T. The name is resolved on the
        /// object's runtime type, and an unknown name makes GetProperty return null, so the call
        /// throws NullReferenceException.
        /// </summary>
        public void SetParameterValue<T>(string propertyName, T value)
        {
            HandledObject.GetType().GetProperty(propertyName).SetValue(HandledObject, value);
        }
        public object GetParameterValue(string propertyName)
        {
            var property = HandledObject.GetType().GetProperty(propertyName);
            // A null byte[] property reads as an empty array, matching the empty array
            // CreatePropertyInput shows for it; the property itself stays null.
            if(property.PropertyType == typeof(byte[]) && property.GetValue(HandledObject) == null)
                return new byte[]{ };
            return property.GetValue(HandledObject);
        }

        // Function to especially adjust label width of combo boxes to textbox width (which is handled by resize hook!)
        public void ForceLabelWidth(double width, bool includeCheckBoxes = false)
        {
            if(UserControls.Count == 0)
                return;
            foreach (var control in UserControls)
            {
                // List checkbox rows keep their width unless includeCheckBoxes is true.
                if (includeCheckBoxes || control is not CommandClassListCheckbox)
                    control.SetLabelWidth(width);
            }
        }
    }
}
