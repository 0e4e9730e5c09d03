using System;
using Zats.Services.CommandClassesImpl;

namespace Zats.Services
{
    /// <summary>
    /// Name of the command class a CommandClassSupport emulates (shown in the front end).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandClassNameAttribute : Attribute
    {
        public string CommandClassName { get; }

        public CommandClassNameAttribute(string commandClassName)
        {
            CommandClassName = commandClassName;
        }
    }

    /// <summary>
    /// Id of the command class a CommandClassSupport emulates; the emulator picks the handler by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandClassIdAttribute : Attribute
    {
        public byte CommandClassId { get; }

        public CommandClassIdAttribute(byte commandClassId)
        {
            CommandClassId = commandClassId;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MinVersionAttribute : Attribute
    {
        public int MinVersion { get; }

        public MinVersionAttribute(int minVersion)
        {
            MinVersion = minVersion;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MaxVersionAttribute : Attribute
    {
        public int MaxVersion { get; }

        public MaxVersionAttribute(int maxVersion)
        {
            MaxVersion = maxVersion;
        }
    }

    /// <summary>
    /// A support-data property the front end shows with a plain control, from class version MinVersion to MaxVersion.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CustomDataParameterAttribute : Attribute
    {
        public byte MinVersion { get; }
        public byte MaxVersion { get; set; } = 0xFF;
        public string Name { get; }
        public UiControl UiControl { get; }
        public InputType InputType { get; }
        public EditType EditType { get; }
        public int OrderNumber { get; set; }
        public object ItemsSource { get; set; }

        public CustomDataParameterAttribute(byte minVersion, string name, UiControl uiControl, InputType inputType, EditType editType)
        {
            MinVersion = minVersion;
            Name = name;
            UiControl = uiControl;
            InputType = inputType;
            EditType = editType;
        }
    }

    /// <summary>
    /// A support-data flag that asks the handler to act (send something) when set, rather than a stored value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CustomDataParameterEventTriggerAttribute : Attribute
    {
    }

    /// <summary>
    /// A support-data property the front end shows as the parameter ParamIds of command CommandId of the class's
    /// XML definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlDataParameterAttribute : Attribute
    {
        public int OrderNumber { get; }
        public byte CommandClassId { get; }
        public byte CommandId { get; }
        public byte[] ParamIds { get; }
        public byte MinVersion { get; set; } = 1;
        public byte MaxVersion { get; set; } = 0xFF;
        public EditType EditType { get; set; } = EditType.Config | EditType.Edit | EditType.View;

        public XmlDataParameterAttribute(int orderNumber, byte commandClassId, byte commandId, byte[] paramIds)
        {
            OrderNumber = orderNumber;
            CommandClassId = commandClassId;
            CommandId = commandId;
            ParamIds = paramIds;
        }
    }

    /// <summary>
    /// A heading the front end shows before the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterSeparatorAttribute : Attribute
    {
        public int OrderNumber { get; }
        public string Name { get; }
        public byte MinVersion { get; set; } = 1;
        public byte MaxVersion { get; set; } = 0xFF;

        public ParameterSeparatorAttribute(int orderNumber, string name)
        {
            OrderNumber = orderNumber;
            Name = name;
        }
    }

    /// <summary>
    /// A support-data property the front end edits with the nested editor of its command class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NestedControlAttribute : Attribute
    {
        public int OrderNumber { get; }
        public byte MinVersion { get; set; } = 1;
        public byte MaxVersion { get; set; } = 0xFF;

        public NestedControlAttribute(int orderNumber)
        {
            OrderNumber = orderNumber;
        }
    }
}
