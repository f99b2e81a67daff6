namespace HRMSMobAapp.Models;

/// <summary>
/// An entry of a dropdown list, as IDropdownService returns it.
/// </summary>
public class Dropdownlist
{
}
