/// <summary>
/// Told by the LocationObjectRegistry when objects of the type it listens to come or go:
/// OnChange when it happens within its reach, OnExternalChange for every such change.
/// </summary>
public interface ILocatableListener
{
	void OnChange();
	void OnExternalChange(ILocatable changed);
}
