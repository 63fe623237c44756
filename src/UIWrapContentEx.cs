/// <summary>
/// NGUI wrap content with one more call: ResetPanelAndChildPos puts the scroll panel back to
/// its start and the children back to their first places, then fills them again.
/// </summary>
public class UIWrapContentEx : UIWrapContent
{
    public void ResetPanelAndChildPos()
    {
        ResetPanel();
        ResetChildPos();
        UpdateAllItem();
    }
}
