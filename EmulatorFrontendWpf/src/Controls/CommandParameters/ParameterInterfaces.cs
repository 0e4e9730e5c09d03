using System.Collections.Generic;

namespace EmulatorFrontendWpf.Controls.CommandParameters
{
    /// <summary>
    /// An object whose properties the parameter inputs read and write by name.
    /// </summary>
    public interface IParameterBase
    {
        void SetParameterValue<T>(string propertyName, T value);
        object GetParameterValue(string propertyName);
    }

    /// <summary>
    /// A list of labelled parameter inputs; InvalidInputs names the inputs that fail validation.
    /// </summary>
    public interface IParameterList : IParameterBase
    {
        List<string> InvalidInputs { get; set; }
        void ForceLabelWidth(double width, bool includeCheckBoxes = false);
    }
}

namespace EmulatorFrontendWpf.Controls
{
    /// <summary>
    /// A row with a label whose width a parameter list aligns with the other rows.
    /// </summary>
    public interface IGenericLabeledRow
    {
        double LabelWidth { get; }
        void SetLabelWidth(double width);
    }
}
