/// <summary>
/// Wraps a single double that is read back through unwrap. ToString uses the current culture's
/// number format.
/// </summary>
public class SelvavikWrappedDouble
{
    private double value;

    public SelvavikWrappedDouble(double val)
    {
        value = val;
    }

    public double unwrap()
    {
        return value;
    }

    public override string ToString()
    {
        return value.ToString();
    }
}
