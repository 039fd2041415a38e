/*
 * Empty base token that the OR and AND operator tokens derive from.
 */
namespace BooleanLogicParser
{
    public class OperandToken : Token
    {
    }
}
