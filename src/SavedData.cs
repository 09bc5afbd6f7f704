/// <summary>
/// Held by BackendController, which reads no member of it.
/// </summary>
public class SavedData
{
}
