/*
 * Token kinds for the expression lexer; EOF is 0, so a default Token reads as end of input.
 */
namespace SimpleExpression
{
    public enum Token
    {
        EOF = 0,
        Add = 1,
        Subtract = 2,
        Multiply = 3,
        Divide = 4,
        OpenParens = 5,
        CloseParens = 6,
        Comma = 7,
        Identifier = 8,
        Number = 9
    }
}
