namespace Zats.Services.CommandClassesImpl
{
    /// <summary>
    /// The control the front end shows a support-data property with.
    /// </summary>
    public enum UiControl
    {
        None,
        TextBox,
        CheckBox,
        Button,
        ComboBox,
        RadioBox,
        ReadOnlyList,
        ListCheckbox,
        ListCombobox
    }

    /// <summary>
    /// How the front end reads and writes the text of a support-data property.
    /// </summary>
    public enum InputType
    {
        Boolean,
        Decimal,
        Hex,
        ByteArray,
        HexArray,
        String
    }
}
