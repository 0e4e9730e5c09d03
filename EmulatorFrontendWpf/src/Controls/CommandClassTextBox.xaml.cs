/*
 * Edits one property of a handled object through a single text input chosen by the property's
 * current value. The constructor reads the property by reflection, builds a
 * GenericParameterTextInput of the matching primitive type and passes itself as that input's
 * owner. SetParameterValue and GetParameterValue look the property up by name on the runtime type
 * of HandledObject on every call. They therefore act on whatever object HandledObject holds at
 * that moment.
 */
using EmulatorFrontendWpf.Controls.CommandParameters;
using EmulatorFrontendWpf.Utils.ControlUtils;
using Zats.Services;
using Zats.Services.CommandClassesImpl;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// Interaction logic for CommandClassTextBox.xaml
    /// </summary>
    public partial class CommandClassTextBox<T> : CustomControl, IParameterBase
    {
        private T handledObject;
        public T HandledObject { get { return handledObject; } set { handledObject = value; } }

        public CommandClassTextBox(CustomDataParameterAttribute supportParameterAttribute, PropertyInfo propertyInfo, T handledObject, EditType parameterType)
        {
            Tag = supportParameterAttribute.Name;
            HandledObject = handledObject;
            ParamEditType = parameterType;
            Height = 40;

            // Row height comes from the CommandClassesListRowHight resource; FindResource throws
            // if no resource has that key.
            Grid grid = new Grid { Height = (double)FindResource("CommandClassesListRowHight") };
            try
            {
                object initialValue = propertyInfo.GetValue(handledObject, null);

                // The initial value, not the declared property type, decides which input is built.
                // It is passed by ref so that a null byte[] becomes an empty array.
                TextBox newInput = GetPropertyTypeInput(supportParameterAttribute, propertyInfo.Name, propertyInfo.PropertyType, ref initialValue, true);

                grid.Children.Add(newInput);
                ValidatedInputs.Add(newInput);
            }
            catch (Exception)
            {
                throw;
            }

            AddChild(grid);
        }

        private TextBox GetPropertyTypeInput(CustomDataParameterAttribute supportParameterAttribute, string propertyName, Type propertyType, ref object value, bool isEnabled)
        {
            // A null byte[] becomes an empty array so that it matches the byte[] arm below; other
            // null values match no typed arm.
            if (propertyType == typeof(byte[]) && value == null)
            {
                value = new byte[] { };
            }

            // Only UiControl.TextBox is accepted; any other setting throws before the value is
            // looked at. The switch goes by the value's runtime type, so a boxed int 5 yields
            // GenericParameterTextInput<int>. A type that is not listed, such as an enum, reaches
            // the throwing default arm.
            TextBox textBox = supportParameterAttribute.UiControl == UiControl.TextBox
                ? value switch
                {
                    bool boolValue => new GenericParameterTextInput<bool>(supportParameterAttribute, propertyName, propertyType, boolValue, this),
                    byte byteValue => new GenericParameterTextInput<byte>(supportParameterAttribute, propertyName, propertyType, byteValue, this),
                    byte[] byteArrayValue => new GenericParameterTextInput<byte[]>(supportParameterAttribute, propertyName, propertyType, byteArrayValue, this),
                    char charValue => new GenericParameterTextInput<char>(supportParameterAttribute, propertyName, propertyType, charValue, this),
                    decimal dcimalValue => new GenericParameterTextInput<decimal>(supportParameterAttribute, propertyName, propertyType, dcimalValue, this),
                    double doubleValue => new GenericParameterTextInput<double>(supportParameterAttribute, propertyName, propertyType, doubleValue, this),
                    float floatValue => new GenericParameterTextInput<float>(supportParameterAttribute, propertyName, propertyType, floatValue, this),
                    int intValue => new GenericParameterTextInput<int>(supportParameterAttribute, propertyName, propertyType, intValue, this),
                    long longValue => new GenericParameterTextInput<long>(supportParameterAttribute, propertyName, propertyType, longValue, this),
                    sbyte sbyteValue => new GenericParameterTextInput<sbyte>(supportParameterAttribute, propertyName, propertyType, sbyteValue, this),
                    short shortValue => new GenericParameterTextInput<short>(supportParameterAttribute, propertyName, propertyType, shortValue, this),
                    string stringValue => new GenericParameterTextInput<string>(supportParameterAttribute, propertyName, propertyType, stringValue, this),
                    uint uintValue => new GenericParameterTextInput<uint>(supportParameterAttribute, propertyName, propertyType, uintValue, this),
                    ulong ulongValue => new GenericParameterTextInput<ulong>(supportParameterAttribute, propertyName, propertyType, ulongValue, this),
                    ushort ushortValue => new GenericParameterTextInput<ushort>(supportParameterAttribute, propertyName, propertyType, ushortValue, this),
                    _ => throw new Exception($"Unsupported Value Type: {value.GetType()}!"),
                }
                : throw new Exception($"Unsupported UiControl Type: {supportParameterAttribute.UiControl}!");

            return textBox;
        }

        public void SetParameterValue<T1>(string propertyName, T1 value)
        {
            // The value must be assignable to the property's type, or SetValue throws.
            HandledObject.GetType().GetProperty(propertyName).SetValue(HandledObject, value);
        }

        public object GetParameterValue(string propertyName)
        {
            PropertyInfo handledProperty = HandledObject.GetType().GetProperty(propertyName);
            
            // Mirrors GetPropertyTypeInput: a null byte[] property reads as an empty array. Any
            // other property returns its value as is, null included.
            if (handledProperty.PropertyType == typeof(byte[]) && handledProperty.GetValue(HandledObject) == null)
            {
                return new byte[] { };
            }

            return handledProperty.GetValue(HandledObject);
        }
    }
}
