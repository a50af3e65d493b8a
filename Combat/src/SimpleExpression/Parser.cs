/*
 * Turns an expression string into a Node tree by recursive descent with one token of look-ahead.
 * Next scans from pos and leaves the kind of the current token in token. Each Parse method handles
 * one precedence level and calls the tighter one for its operands: add and subtract, then multiply
 * and divide, then unary signs, then leaves. Parentheses restart at the loosest level. The
 * constructor reads the first token before any Parse method inspects token.
 */
using System;
using System.Globalization;

namespace SimpleExpression
{
    /// <summary>
    /// Parses arithmetic over numbers and variables: + - * /, unary + and -, parentheses, the usual
    /// precedence. A malformed expression throws.
    /// </summary>
    public class Parser
    {
        readonly string text;
        /// <summary>
        /// Index of the first unscanned character. The number and identifier fields below are
        /// overwritten by every scan, so ParseLeaf copies them before calling Next.
        /// </summary>
        int pos;
        Token token;
        float number;
        string identifier;

        Parser(string text)
        {
            this.text = text;
            Next();
        }

        public static Node Parse(string expr)
        {
            var parser = new Parser(expr);
            Node node = parser.ParseAddSubtract();
            // All of the text must be consumed: for "1 2" the parse stops after 1 with a Number
            // token still pending, so it throws here.
            if (parser.token != Token.EOF)
                throw new Exception("Unexpected characters at end of expression: " + expr);
            return node;
        }

        // 读取下一个记号
        void Next()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                pos++;
            if (pos >= text.Length)
            {
                token = Token.EOF;
                return;
            }
            char c = text[pos];
            switch (c)
            {
                case '+': token = Token.Add; pos++; return;
                case '-': token = Token.Subtract; pos++; return;
                case '*': token = Token.Multiply; pos++; return;
                case '/': token = Token.Divide; pos++; return;
                case '(': token = Token.OpenParens; pos++; return;
                case ')': token = Token.CloseParens; pos++; return;
                // Comma is a token, but no parse method accepts it, so "a,b" parses a and then
                // fails the end check in Parse.
                case ',': token = Token.Comma; pos++; return;
            }
            int start = pos;
            if (char.IsDigit(c) || c == '.')
            {
                while (pos < text.Length && (char.IsDigit(text[pos]) || text[pos] == '.'))
                    pos++;
                // Digits and dots are taken greedily and parsed with the invariant culture, so '.'
                // is always the decimal point; a run like "1.2.3" or a lone "." makes float.Parse
                // throw.
                number = float.Parse(text.Substring(start, pos - start), CultureInfo.InvariantCulture);
                token = Token.Number;
                return;
            }
            if (char.IsLetter(c) || c == '_')
            {
                while (pos < text.Length && (char.IsLetterOrDigit(text[pos]) || text[pos] == '_'))
                    pos++;
                identifier = text.Substring(start, pos - start);
                token = Token.Identifier;
                return;
            }
            throw new Exception("Unexpected character '" + c + "' in expression: " + text);
        }

        Node ParseAddSubtract()
        {
            Node left = ParseMultiplyDivide();
            // The loop builds left-associative trees: "8-3-2" becomes (8-3)-2 = 3, not 8-(3-2) =
            // 7.
            while (token == Token.Add || token == Token.Subtract)
            {
                // The operator is picked before Next overwrites token; the cast gives the
                // conditional a delegate type for its lambdas.
                Func<float, float, float> op = token == Token.Add ? (a, b) => a + b : (Func<float, float, float>)((a, b) => a - b);
                Next();
                left = new NodeBinary(left, ParseMultiplyDivide(), op);
            }
            return left;
        }

        Node ParseMultiplyDivide()
        {
            Node left = ParseUnary();
            while (token == Token.Multiply || token == Token.Divide)
            {
                // This is float division, so dividing by zero yields infinity or NaN instead of
                // throwing.
                Func<float, float, float> op = token == Token.Multiply ? (a, b) => a * b : (Func<float, float, float>)((a, b) => a / b);
                Next();
                left = new NodeBinary(left, ParseUnary(), op);
            }
            return left;
        }

        Node ParseUnary()
        {
            if (token == Token.Add)
            {
                Next();
                return ParseUnary();
            }
            // Unary plus is dropped and each minus wraps its operand, so "--2" is 2; since this
            // runs for each product operand, "-2*3" is (-2)*3.
            if (token == Token.Subtract)
            {
                Next();
                return new NodeUnary(ParseUnary(), a => -a);
            }
            return ParseLeaf();
        }

        Node ParseLeaf()
        {
            switch (token)
            {
                case Token.Number:
                    var n = new NodeNumber(number);
                    Next();
                    return n;
                case Token.Identifier:
                    var v = new NodeVariable(identifier);
                    Next();
                    return v;
                case Token.OpenParens:
                    Next();
                    Node node = ParseAddSubtract();
                    if (token != Token.CloseParens)
                        throw new Exception("Missing close parenthesis in expression: " + text);
                    Next();
                    return node;
                default:
                    throw new Exception("Unexpected token " + token + " in expression: " + text);
            }
        }
    }
}
