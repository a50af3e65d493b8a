namespace SimpleExpression
{
    /// <summary>
    /// Context interface for resolving variables.
    /// </summary>
    public interface IContext
    {
        /// <summary>
        /// Should implement logic for resolving a variable and returning its value.
        /// </summary>
        /// <returns>The variable.</returns>
        /// <param name="name">Name.</param>
        float ResolveVariable(string name);
    }
}
