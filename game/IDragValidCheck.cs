/// <summary>
/// Contract deciding whether a PocoFermion is a valid drag target.
/// </summary>
internal interface IDragValidCheck
{
	bool IsValidDragTarget(PocoFermion fermion);
}
