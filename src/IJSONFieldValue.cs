/// <summary>
/// Contract for a value that can produce its own serialized string form.
/// </summary>
public interface IJSONFieldValue
{
	string Serialize();
}
