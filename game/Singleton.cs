/// <summary>
/// Creates a single T with its parameterless constructor on first Instance read and returns that
/// object thereafter.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    static T _instance;
    public static T Instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
