// Stand-in for NGUI: only the members this game calls.

public class UISlider : UIProgressBar
{
}
