/*
 * Empty marker tokens for boolean literals: a shared base plus false and true.
 */
namespace BooleanLogicParser
{
    public class BooleanValueToken : Token
    {
    }

    public class FalseToken : BooleanValueToken
    {
    }

    public class TrueToken : BooleanValueToken
    {
    }
}
