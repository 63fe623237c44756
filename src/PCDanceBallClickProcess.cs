/*
 * Turns keyboard input in dance ball mode into simulated presses on the note buttons on screen.
 * Notes are added by channel through AddNote and removed through RemoveNote. UpDate, driven from
 * OnGUI, routes each mapped key to a tap, slide or long-note handler. The tap and slide handlers
 * pick a note whose judge ranges contain the current time and fire its UIEventListener press. Long
 * notes are pressed on KeyDown and released on KeyUp, and LongeCache remembers which key holds
 * which note.
 */
#region 命名空间

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using Modules.UI;
using Dance;
using Dance.MusicTool;

#endregion

public class PCDanceBallClickProcess
{
    private List<Modules.UI.UI_DanceBallSingleNote> NodeList;
    private List<Modules.UI.UI_DanceBallSliderNote> SlideNodeList;
    private List<Modules.UI.UI_DanceBallLongSingleNote> LongSignleNodeList;
    private List<UI_DanceBallLongNote> LongNodeList;
    private readonly Dictionary<KeyCode, KeyCode> _paoPaoKeyMap;
    private KeyCode curKeyCode;

    /// <summary>
    /// Maps each long note to the physical key that pressed it. An entry stays until RemoveNote, so
    /// a released note is never pressed again by ClickLongDownDate.
    /// </summary>
    private Dictionary<UI_DanceBallLongNote, KeyCode> LongeCache = new Dictionary<UI_DanceBallLongNote, KeyCode>();

    /// <summary>
    /// Physical keys seen going down and not yet up; this list makes the code ignore repeated
    /// KeyDown events from a held key.
    /// </summary>
    private List<KeyCode> down = new List<KeyCode>();
    /// <summary>
    /// Physical keys that currently hold a long note, so one key cannot press two long notes at
    /// once.
    /// </summary>
    private List<KeyCode> eventTypes = new List<KeyCode>();

    public PCDanceBallClickProcess(PCInputManager inputManager)
    {
        _paoPaoKeyMap = inputManager.GetKeymap(DanceMode.DanceBall);
        NodeList = new List<UI_DanceBallSingleNote>();
        SlideNodeList = new List<UI_DanceBallSliderNote>();
        LongSignleNodeList = new List<UI_DanceBallLongSingleNote>();
        LongNodeList = new List<UI_DanceBallLongNote>();
    }

    /// <summary>
    /// The channel must match the note's class: the as casts give null on a mismatch, and that null
    /// is what gets stored.
    /// </summary>
    public void AddNote(eDanceNoteChannel type, UI_DanceBallNoteBase ui_note)
    {
        switch (type)
        {
            case eDanceNoteChannel.None:
                break;
            case eDanceNoteChannel.Single:
                NodeList.Add(ui_note as UI_DanceBallSingleNote);
                break;
            case eDanceNoteChannel.Long:
                LongNodeList.Add(ui_note as UI_DanceBallLongNote);
                break;
            case eDanceNoteChannel.DragSignle:
                LongSignleNodeList.Add(ui_note as UI_DanceBallLongSingleNote);
                break;
            case eDanceNoteChannel.Slide:
                SlideNodeList.Add(ui_note as UI_DanceBallSliderNote);
                break;
        }
    }

    public void RemoveNote(eDanceNoteChannel type, UI_DanceBallNoteBase ui_note)
    {
        switch (type)
        {
            case eDanceNoteChannel.None:
                break;
            case eDanceNoteChannel.Single:
                NodeList.Remove(ui_note as UI_DanceBallSingleNote);
                break;
            case eDanceNoteChannel.Long:
                LongNodeList.Remove(ui_note as UI_DanceBallLongNote);
                LongeCache.Remove(ui_note as UI_DanceBallLongNote);
                break;
            case eDanceNoteChannel.DragSignle:
                LongSignleNodeList.Remove(ui_note as UI_DanceBallLongSingleNote);
                break;
            case eDanceNoteChannel.Slide:
                SlideNodeList.Remove(ui_note as UI_DanceBallSliderNote);
                break;
        }
    }


    public void UpDate()
    {
        // There is no Input.anyKeyDown guard here, because KeyUp events must also reach the
        // long-note release.
        KeyCode currentKeyCode = Event.current.keyCode;
        EventType type = Event.current.type;
        
        

        if (_paoPaoKeyMap.TryGetValue(currentKeyCode, out curKeyCode))
        {
            if (type == EventType.KeyDown)
            {
                //防止重复
                if (down.Contains(currentKeyCode))
                {
                    return;
                }

                // Added for every mapped key, not only the ones the switch handles, and removed on
                // KeyUp below.
                down.Add(currentKeyCode);


                switch (curKeyCode)
                {
                    case KeyCode.I:
                    case KeyCode.Q:
                        ClickDownDate(Time.time);
                        break;
                    case KeyCode.O:
                    case KeyCode.W:
                        ClickSlideDownDate(Time.time);
                        break;
                    case KeyCode.E:
                    case KeyCode.P:
                        ClickLongDownDate(Time.time, currentKeyCode);
                        break;
                }
            }
            else if (type == EventType.KeyUp)
            {
                down.Remove(currentKeyCode);
                switch (curKeyCode)
                {
                    case KeyCode.E:
                    case KeyCode.P:
                        ClickLongUpDate(Time.time, currentKeyCode);
                        break;
                }
            }
        }
        
    }

    /// <summary>
    /// Finds the best unjudged single note and the best unjudged long-single note for the press
    /// time, then presses whichever is closer to its perfect time.
    /// </summary>
    void ClickDownDate(float time)
    {
        float deviationTime = 10000;
        float deviationTime1 = 10000;
        UI_DanceBallSingleNote ui_bubbleNote = null;
        eNoteJudgeLevel oldRank = eNoteJudgeLevel.Miss;

        UI_DanceBallLongSingleNote ui_bubbleNote1 = null;
        eNoteJudgeLevel oldRank1 = eNoteJudgeLevel.Miss;

        //单个
        foreach (var ui_Bubble in NodeList)
        {
            if (ui_Bubble.isJudge) continue;
            // The first range that holds time, with a RangeRank not below the best so far and a
            // smaller offset from perfectTime, makes this note the candidate; on equal offsets the
            // earlier note is kept.
            for (int j = 0; j < ui_Bubble.bubbleNote.RangeList.Count; j++)
            {
                NoteJudgeRange RankRanges = ui_Bubble.bubbleNote.RangeList[j];
                if (RankRanges.IsInRange(time))
                {
                    //多泡泡优先处理返回最小时间戳差值泡泡
                    if (oldRank <= RankRanges.RangeRank && Mathf.Abs(time - ui_Bubble.perfectTime) < deviationTime)
                    {
                        deviationTime = Mathf.Abs(time - ui_Bubble.perfectTime);
                        ui_bubbleNote = ui_Bubble;
                        oldRank = RankRanges.RangeRank;
                        break;
                    }
                }
            }
        }

        //长条单个
        foreach (var ui_Bubble in LongSignleNodeList)
        {
            if (ui_Bubble.isJudge) continue;
            for (int j = 0; j < ui_Bubble.bubbleNote.RangeList.Count; j++)
            {
                NoteJudgeRange RankRanges = ui_Bubble.bubbleNote.RangeList[j];
                if (RankRanges.IsInRange(time))
                {
                    //多泡泡优先处理返回最小时间戳差值泡泡
                    if (oldRank1 <= RankRanges.RangeRank && Mathf.Abs(time - ui_Bubble.perfectTime) < deviationTime1)
                    {
                        deviationTime1 = Mathf.Abs(time - ui_Bubble.perfectTime);
                        ui_bubbleNote1 = ui_Bubble;
                        oldRank1 = RankRanges.RangeRank;
                        break;
                    }
                }
            }
        }




        // Nothing is pressed when neither search rose above Miss.
        if (oldRank == eNoteJudgeLevel.Miss && oldRank1 == eNoteJudgeLevel.Miss) return;

        // An empty search leaves its offset at 10000, so the other side wins. For example, offsets
        // of 0.03 and 0.05 press only the single note, and equal offsets press both.
        float flag = deviationTime < deviationTime1 ? deviationTime : deviationTime1;

        if (flag == deviationTime)
        {
            UIEventListener.Get(ui_bubbleNote.m_Btn_Click.gameObject).onPress(ui_bubbleNote.m_Btn_Click.gameObject, true);
        }

        if (flag == deviationTime1)
        {
            UIEventListener.Get(ui_bubbleNote1.m_Btn_Click.gameObject).onPress(ui_bubbleNote1.m_Btn_Click.gameObject, true);
        }
    }


    private void ClickLongDownDate(float time, KeyCode currentKeyCode)
    {
        // Presses the first long note that has a range holding time. If that note is already held,
        // or this key already holds a note, the whole call returns without trying later notes.
        foreach (var ui_note in LongNodeList)
        {
            foreach (var rank in ui_note.bubbleNote.RangeList)
            {
                if (rank.IsInRange(time))
                {
                    if (LongeCache.ContainsKey(ui_note)) return;

                    if (eventTypes.Contains(currentKeyCode))
                    {
                        return;
                    }

                    eventTypes.Add(currentKeyCode);
                
                    LongeCache.Add(ui_note, currentKeyCode);
                    UIEventListener.Get(ui_note.btn_back.gameObject).onPress(ui_note.btn_back.gameObject, true);
                    return;
                }
            }
        }
    }

    private void ClickLongUpDate(float time, KeyCode currentKeyCode)
    {
        // The key is freed first, so it can take a new long note even if no held note is found
        // below.
        if (eventTypes.Contains(currentKeyCode))
        {
            eventTypes.Remove(currentKeyCode);
        }
        
        foreach (var ui_note in LongNodeList)
        {
            // Releases the first note this key holds, but keeps its cache entry.
            if (!LongeCache.ContainsKey(ui_note)) continue;
            if (LongeCache[ui_note] != currentKeyCode) continue;
            UIEventListener.Get(ui_note.btn_back.gameObject).onPress(ui_note.btn_back.gameObject, false);
            return;
        }
    }


    private void ClickSlideDownDate(float time)
    {
        // Ranges are tested at a time shifted ahead by the configured limit; for example, a press
        // at 5.0 with a limit of 0.1 checks 5.1.
        float newTime = time + Config_t_system_config.Singleton.SlideNoteLimitTime;
        foreach (var NodeSlide in SlideNodeList)
        {
            foreach (var rank in NodeSlide.bubbleNote.RangeList)
            {
                if (rank.IsInRange(newTime))
                {
                    UIEventListener.Get(NodeSlide.trs_back.gameObject).onPress(NodeSlide.trs_back.gameObject, true);
                    // After the press, a drag of 200 units along the arrow's up direction is sent
                    // to the same listener.
                    UIEventListener.Get(NodeSlide.trs_back.gameObject).onDrag(NodeSlide.trs_back.gameObject, NodeSlide.trs_arrow.up*200);
                    return;
                }
            }
        }
    }

}
