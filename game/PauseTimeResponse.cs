/// <summary>
/// Holds a pause delta and a server time in milliseconds, turning either null argument into zero.
/// </summary>
public class PauseTimeResponse
{
    public long deltaMS{ get; private set;}
    public long serverTimeMS { get; private set; }

    public PauseTimeResponse(long? timeMS, long? serverTimeMS) {
        this.deltaMS = (timeMS == null) ? 0 : (long)timeMS;
        this.serverTimeMS = (serverTimeMS == null) ? 0 : (long)serverTimeMS;
    }
}
