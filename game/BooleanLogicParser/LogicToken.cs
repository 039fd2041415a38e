/*
 * Empty marker token classes for the OR and AND operators.
 */
namespace BooleanLogicParser
{
    public class OrToken : OperandToken
    {
    }

    public class AndToken : OperandToken
    {
    }
}
