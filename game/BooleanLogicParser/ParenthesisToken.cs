/*
 * Empty marker token types: a parenthesis base with closing and opening subclasses.
 */
namespace BooleanLogicParser
{
    public class ParenthesisToken : Token
    {
    }

    public class ClosedParenthesisToken : ParenthesisToken
    {
    }

    public class OpenParenthesisToken : ParenthesisToken
    {
    }
}
