// Stand-in for NGUI's UISprite (written from its callers here): a widget showing an atlas sprite by name.
public class UISprite : UIWidget
{
    public string spriteName;

    public override string Describe()
    {
        return "sprite=" + spriteName + " alpha=" + NGUITools.Num(alpha);
    }
}
