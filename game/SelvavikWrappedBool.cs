/// <summary>
/// Wraps a single bool that is read back through unwrap and printed in bool's own text form.
/// </summary>
public class SelvavikWrappedBool
{
    private bool value;

    public SelvavikWrappedBool(bool val)
    {
        value = val;
    }

    public bool unwrap()
    {
        return value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
