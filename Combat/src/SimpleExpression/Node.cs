/*
 * Parser builds these nodes into an expression tree once, and Calc can then evaluate it many times
 * with different contexts. Evaluation is recursive from the root. A number node returns its
 * constant, and a variable node asks the context for the current value of its name. Unary and
 * binary nodes first evaluate their children, then apply the delegate they were built with.
 */
using System;

namespace SimpleExpression
{
    /// <summary>
    /// A node of a parsed expression; Calc evaluates it with the variables of the context.
    /// </summary>
    public abstract class Node
    {
        public abstract float Calc(IContext ctx);
    }

    class NodeNumber : Node
    {
        readonly float value;

        public NodeNumber(float value)
        {
            this.value = value;
        }

        public override float Calc(IContext ctx)
        {
            return value;
        }
    }

    class NodeVariable : Node
    {
        readonly string name;

        public NodeVariable(string name)
        {
            this.name = name;
        }

        public override float Calc(IContext ctx)
        {
            return ctx.ResolveVariable(name);
        }
    }

    class NodeUnary : Node
    {
        readonly Node right;
        readonly Func<float, float> op;

        public NodeUnary(Node right, Func<float, float> op)
        {
            this.right = right;
            this.op = op;
        }

        public override float Calc(IContext ctx)
        {
            return op(right.Calc(ctx));
        }
    }

    class NodeBinary : Node
    {
        readonly Node left, right;
        readonly Func<float, float, float> op;

        public NodeBinary(Node left, Node right, Func<float, float, float> op)
        {
            this.left = left;
            this.right = right;
            this.op = op;
        }

        public override float Calc(IContext ctx)
        {
            // Left is computed before right, because C# evaluates arguments in order; the order
            // only shows if resolving a variable has side effects.
            return op(left.Calc(ctx), right.Calc(ctx));
        }
    }
}
