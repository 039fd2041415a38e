/// <summary>
/// Marker of a save record: the storage object a poco is rebuilt from (Poco.Factory.CreateFromStorageObject).
/// </summary>
public interface IStorageObject
{
}
