/// <summary>
/// Contract requiring scoped singletons to expose a public OnDestroy method.
/// </summary>
public interface IScopedSingleton
{
	void OnDestroy();
}
