/*
 * Holds a poco by Guid and resolves it on the first GetAs through the manager's id lookup, caching
 * the result. A failed lookup leaves the reference null, so later calls retry the lookup.
 */
using System;

public class PocoRef
{
    private IPoco poco;
    private Guid id;
    public PocoRef(IPoco poco)
    {
        this.poco = poco;
        this.id = poco.Id;
    }

    public PocoRef(Guid id)
    {
        this.id = id;
    }

    public T GetAs<T>()
        where T : class, IPoco
    {
        if (poco == null) poco = PocoManager.Instance().GetPocoById(id);
        return poco as T;
    }

    public Guid GetID()
    {
        return id;
    }
}
