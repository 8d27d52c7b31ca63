// Stand-in for NGUI: only the members this game calls.

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}
