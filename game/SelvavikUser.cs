/// <summary>
/// Enumerates named users, with Unknown as the last value, 11.
/// </summary>
public enum SelvavikUser
{
    Mike = 0,
    Callista = 1,
    Raj = 2,
    Chriddletron2000 = 3,
    Matt = 4,
    Oswald = 5,
    Liu = 6,
    Mallory = 7,
    Eva = 8,
    Jason = 9,
    Ivan = 10,
    Unknown = 11,
}
