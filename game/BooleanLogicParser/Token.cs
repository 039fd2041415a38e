/*
 * Abstract empty root for the value, negation, operator and parenthesis tokens.
 */
namespace BooleanLogicParser
{
    public abstract class Token
    {
    }
}
