/*
 * Shows an activity count on a plane button and, when that button is clicked, opens the travel
 * world window at the index most recently given to Init.
 */
using Modules.UI;
using UnityEngine;

public class TravelWorldActivityListerner : MonoBehaviour
{
    [SerializeField] UISprite luckPaper;
    [SerializeField] UISprite loveMail;
    [SerializeField] UIWidget mail;
    [SerializeField] GameObject BtnPlane;
    [SerializeField] UILabel ActivitiesCount;
    private float luckPaperWidth;
    private float loveMailWidth;
    private float mailWidth;

    public static string Str_UpdatePlanePos = "Str_UpdatePlanePos";

    private int firstOpenIndex;

    void Start()
    {
        // Widths are read once in Start, from the sizes the widgets have at that point.
        luckPaperWidth = luckPaper.width;
        loveMailWidth = loveMail.width;
        mailWidth = mail.width;

        UIEventListener.Get(BtnPlane).onClick = OnBtnPlaneClick;
    }

    public void Init(int activityCount, int firstOpenIndex)
    {
        this.firstOpenIndex = firstOpenIndex;

        ActivitiesCount.text = activityCount.ToString();
    }

    private void OnBtnPlaneClick(GameObject go)
    {
        // firstOpenIndex stays 0 until Init runs, so a click before Init opens the window at index
        // 0.
        UIManager.ShowUISync(UIFlag.ui_travel_world, firstOpenIndex);
    }
}
