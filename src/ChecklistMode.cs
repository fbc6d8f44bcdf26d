/// <summary>
/// Two modes, New and Old; New is the default zero value.
/// </summary>
public enum ChecklistMode
{
	New, Old
}
