/// <summary>
/// Actions on S2 test extensions, numbered 0 to 3 in declaration order.
/// </summary>
public enum SecurityS2TestExtensionsActions
{
    Add,
    AddOrModify,
    ModifyIfExists,
    Delete
}
