/*
 * Empty marker token type standing for negation among the parser's tokens.
 */
namespace BooleanLogicParser
{
    public class NegationToken : Token
    {
    }
}
