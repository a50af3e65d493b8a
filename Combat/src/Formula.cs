/// <summary>
/// 公式对象
/// </summary>
public class Formula
{
    /// <summary>
    /// The parsed expression tree. Calculate evaluates it against a context on every call, so
    /// results follow the context's current values.
    /// </summary>
    public SimpleExpression.Node root;
    public string text;
    /// <summary>
    /// RichText uses this to show the source expression, e.g. ATK*2 becomes (ATK*2) in blue.
    /// </summary>
    private const string FORMAT = "<color=blue>({0})</color>"; //显示公式 

    public FormulaType type = FormulaType.Cure; //公式类型，所对应的文本显示颜色不同

    public Formula(SimpleExpression.Node root, string text)
    {
        this.root = root;
        this.text = text;
    }

    public string RichText()
    {
        return string.Format(FORMAT, text);
    }

    public float Calculate(SimpleExpression.IContext ctx)
    {
        return root.Calc(ctx);
    }

    public Damage ToDamage(SimpleExpression.IContext ctx)
    {
        // The cast maps by underlying number, so each FormulaType becomes the DamageType with the
        // same numeric value.
        return Damage.newInstance(Calculate(ctx), (DamageType) type);
    }

    public string RichCalc(SimpleExpression.IContext ctx)
    {
        float value = Calculate(ctx);
        switch (this.type)
        {
            case FormulaType.Physics:
                return string.Format("<color={0}>{1}</color>", "#EB3629FF", value);
            case FormulaType.Magic:
                return string.Format("<color={0}>{1}</color>", "#119DFFFF", value);
            case FormulaType.Chaos:
                return string.Format("<color={0}>{1}</color>", "#FBED16FF", value);
            // Cure, which is the default type, and any other unlisted type print the bare number
            // with no colour tag.
            default:
                return value.ToString();
        }

    }
}
