/// <summary>
/// A three-way setting; Default is 0, so unset fields read as Default.
/// </summary>
public enum UseUnifiedShaderEnum
{
	Default = 0,
	Yes,
	No
}
