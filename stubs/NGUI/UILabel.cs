// Stand-in for NGUI's UILabel (written from its callers here): a widget showing text.
public class UILabel : UIWidget
{
    public string text = "";

    public override string Describe()
    {
        return "text=\"" + text + "\" alpha=" + NGUITools.Num(alpha);
    }
}
