/// <summary>
/// The kinds of creature; FermionDefinition.type holds one and its name keys the event counts.
/// </summary>
public enum FermionType
{
	UP = 0,
	DOWN = 1,
	CHARM = 2,
	STRANGE = 3,
	TOP = 4,
	BOTTOM = 5,
	HIGGSBOSON = 6,
}
