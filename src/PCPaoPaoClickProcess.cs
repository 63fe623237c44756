/*
 * Turns keyboard events into simulated UI presses on PaoPao notes. Notes enter and leave four
 * lists (single, slide, double, long) through the Add and Remove methods. UpDate maps each key
 * event to a logical code and dispatches it. Tap codes press the single or double note closest to
 * its perfect time. Slide codes press and drag the first slide note in range. Long codes press the
 * first long note in range and remember which key holds it, so the key-up can release it. Timing
 * is Time.time tested against each note's judge ranges, and presses go through the note buttons'
 * UIEventListener handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dance.MusicTool;
using Modules.UI;
using UnityEngine;
using Object = UnityEngine.Object;

public class PCPaoPaoClickProcessUpDate : MonoBehaviour
{
    private void OnGUI()
    {
        InputManager.PCPaoPaoClickProcess.UpDate();
    }
}

public class PCPaoPaoClickProcess
{
    private List<UI_SingleNote> NodeList;
    private List<UI_SlideNote> SlideNodeList;
    private List<UI_DoubleNote> DoubleNodeList;
    /// <summary>
    /// Double notes whose first half has been pressed; the next tap on such a note targets its
    /// second half.
    /// </summary>
    private List<UI_DoubleNote> DoubleCache;
    private List<UI_LongNote> LongNodeList;
    /// <summary>
    /// Maps each pressed long note to the physical key holding it. It keeps a second key from
    /// pressing the same note and lets key-up find the note to release.
    /// </summary>
    private Dictionary<UI_LongNote, KeyCode> LongeCache = new Dictionary<UI_LongNote, KeyCode>();
    private List<KeyCode> down = new List<KeyCode>();
    private readonly Dictionary<KeyCode, KeyCode> _paoPaoKeyMap;
    /// <summary>
    /// Physical long-note keys that currently hold a note. A key listed here cannot start another
    /// long note until its key-up removes it.
    /// </summary>
    private List<KeyCode> eventTypes = new List<KeyCode>();
    /// <summary>
    /// Double notes whose second half has been pressed; only membership is read, and the value
    /// added is always empty.
    /// </summary>
    private Dictionary<UI_DoubleNote, string> keys = new Dictionary<UI_DoubleNote, string>();
    private KeyCode curKeyCode;
    public PCPaoPaoClickProcess(PCInputManager inputManager)
    {
        _paoPaoKeyMap = inputManager.GetKeymap(DanceMode.PaoPao);
        NodeList = new List<UI_SingleNote>();
        SlideNodeList = new List<UI_SlideNote>();
        DoubleNodeList = new List<UI_DoubleNote>();
        DoubleCache = new List<UI_DoubleNote>();
        LongNodeList = new List<UI_LongNote>();
    }

    #region NodeList

    public void AddNode(UI_SingleNote uiSingleNote)
    {
        NodeList.Add(uiSingleNote);
    }

    public void RemoveNode(UI_SingleNote uiSingleNote)
    {
        NodeList.Remove(uiSingleNote);
    }

    public void AddSlideNode(UI_SlideNote uiSlideNote)
    {
        SlideNodeList.Add(uiSlideNote);
    }

    public void RemoveSlideNode(UI_SlideNote uiSlideNote)
    {
        SlideNodeList.Remove(uiSlideNote);
    }

    public void AddDoubleNode(UI_DoubleNote uiDoubleNote)
    {
        DoubleNodeList.Add(uiDoubleNote);
    }

    /// <summary>
    /// Clears the double-note state too, so nothing stale remains if the same object is added
    /// again.
    /// </summary>
    public void RemoveDoubleNode(UI_DoubleNote uiDoubleNote)
    {
        DoubleNodeList.Remove(uiDoubleNote);
        DoubleCache.Remove(uiDoubleNote);
        keys.Remove(uiDoubleNote);
    }

    public void AddLongNode(UI_LongNote uiLongNote)
    {
        LongNodeList.Add(uiLongNote);
    }

    /// <summary>
    /// Drops the held-key record along with the note.
    /// </summary>
    public void RemoveLongNode(UI_LongNote uiLongNote)
    {
        LongNodeList.Remove(uiLongNote);
        LongeCache.Remove(uiLongNote);
    }

    #endregion


    public void UpDate()
    {
        KeyCode keyDown=Event.current.keyCode;
        EventType eventType= Event.current.type;
        
        // Keys outside the table are ignored; non-key GUI events carry KeyCode.None, which is not
        // in the table.
        if (  _paoPaoKeyMap.TryGetValue(keyDown, out curKeyCode) )
        {
            if (eventType == EventType.KeyDown)
            {
                if(down.Contains(keyDown))return;
                down.Add(keyDown);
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
                        ClickLongDownDate(Time.time,keyDown);
                        break;
                }
            }
            else if(eventType == EventType.KeyUp)
            {
                
                // Every mapped key leaves the down list on release, but only the long-note codes
                // act on key-up.
                down.Remove(keyDown);
                switch (curKeyCode)
                {
                  
                    case KeyCode.E:
                    case KeyCode.P:
                        ClickLongUpDate(Time.time,keyDown);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Scans notes in list order and stops at the first note with any range containing the time. If
    /// that note is already held, or this key already holds a note, the method returns without
    /// trying later notes.
    /// </summary>
    private void ClickLongDownDate(float time,KeyCode currentKeyCode)
    {
        foreach (var uiLongNote in LongNodeList)
        {
            foreach (var noteJudgeRange in uiLongNote.bubbleNote.RangeList)
            {
                if (noteJudgeRange.IsInRange(time))
                {
                    if( LongeCache.ContainsKey(uiLongNote))return;
                    if(eventTypes.Contains(currentKeyCode)) return;
                    eventTypes.Add(currentKeyCode);
                    LongeCache.Add(uiLongNote,currentKeyCode);
                    UIEventListener.Get(uiLongNote.btn_back.gameObject).onPress(uiLongNote.btn_back.gameObject,true);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Frees the key first so it can start another long note, then releases the first note recorded
    /// for this key. The note's LongeCache entry stays until RemoveLongNode, so it cannot be
    /// pressed again.
    /// </summary>
    private void ClickLongUpDate(float time,KeyCode currentKeyCode)
    {
        if(eventTypes.Contains(currentKeyCode))eventTypes.Remove(currentKeyCode);
        foreach (var uiLongNote in LongNodeList)
        {
            if(!LongeCache.ContainsKey(uiLongNote))continue;
            if (LongeCache[uiLongNote] == currentKeyCode)
            {
                UIEventListener.Get(uiLongNote.btn_back.gameObject).onPress(uiLongNote.btn_back.gameObject,false);
                return;
            }
        }
        
    }
   /// <summary>
   /// The press is tested as if it came SlideNoteLimitTime later; for example, time 10.0 with a
   /// limit of 0.2 is tested against the ranges at 10.2.
   /// </summary>
   private void ClickSlideDownDate(float time)
   {
       var starTime = time+Config_t_system_config.Singleton.SlideNoteLimitTime;
       foreach (var uiSlideNote in SlideNodeList)
       {   
          
           foreach (var slideNoteJudgeRange in uiSlideNote.bubbleNote.RangeList)
           { Debug.Log(starTime+"  "+slideNoteJudgeRange.StartTime.ToString()+"  "+slideNoteJudgeRange.EndTime.ToString());
               if (slideNoteJudgeRange.IsInRange(starTime))
               {
                 UIEventListener.Get(uiSlideNote.trs_back.gameObject).onPress(uiSlideNote.trs_back.gameObject,true);
                 // The drag vector is the arrow's up direction scaled by 200, which simulates a
                 // swipe along the arrow.
                 UIEventListener.Get(uiSlideNote.trs_back.gameObject).onDrag(uiSlideNote.trs_back.gameObject,uiSlideNote.trs_arrow.up*200);
                 return;
               }
               
           }
       }
   }
    /// <summary>
    /// Keeps three candidates: the unjudged single note, the double note not yet pressed (first
    /// half), and the double note with only its first half pressed (second half). For each, it
    /// picks the one closest to its perfectTime, then presses whichever is closest overall.
    /// </summary>
    private void ClickDownDate(float time)
    {
        Debug.Log("ClickDownDate "+ time);
        // Each distance stays 10000 while no candidate of that kind has been found.
        float singleJudge = 10000f;
        float doubleNote1 = 10000f;
        float doubleNote2 = 10000f;
        UI_SingleNote uINode=null;
        eNoteJudgeLevel curSingleeNoteJudgeLevel = eNoteJudgeLevel.Miss;
        UI_DoubleNote uIDoubleNote1=null;
        eNoteJudgeLevel curDoubleeNoteJudgeLevel = eNoteJudgeLevel.Miss;
        UI_DoubleNote uIDoubleNote2=null;
        eNoteJudgeLevel curDoubleeNoteJudgeLevel1 = eNoteJudgeLevel.Miss;
        foreach (var uiNodeNote in NodeList)
        {
            if(uiNodeNote.isJudge)continue;
            foreach (var noteJudgeRange in uiNodeNote.bubbleNote.RangeList)
            {
                // A closer note replaces the kept one only if its range rank is not lower in enum
                // order. Example: at time 5.00, a note at 5.05 (0.05) is replaced by one at 4.98
                // (0.02) if its rank is not lower.
                if (noteJudgeRange.IsInRange(time)&&curSingleeNoteJudgeLevel <= noteJudgeRange.RangeRank &&Mathf.Abs(time -uiNodeNote.perfectTime)< singleJudge)
                {  singleJudge =Mathf.Abs(time -uiNodeNote.perfectTime);
                    uINode = uiNodeNote;
                    curSingleeNoteJudgeLevel = noteJudgeRange.RangeRank;
                }
            }
        }
        foreach (var uiDoubleNote in DoubleNodeList)
        {
            foreach (var noteJudgeRange in uiDoubleNote.bubbleNote.RangeList)
            {
                if (noteJudgeRange.IsInRange(time))
                {
                    if (DoubleCache.Contains(uiDoubleNote))
                    {
                        

                        if (!keys.ContainsKey(uiDoubleNote))
                        {
                            Debug.Log("trs_note2_back ");
                            if (curDoubleeNoteJudgeLevel1 <= noteJudgeRange.RangeRank &&Mathf.Abs(time - uiDoubleNote.perfectTime) < doubleNote2)
                            {
                                doubleNote2 = Mathf.Abs(time - uiDoubleNote.perfectTime);
                                uIDoubleNote2 = uiDoubleNote;
                                curDoubleeNoteJudgeLevel1 = noteJudgeRange.RangeRank;
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("trs_note1_back ");
                        if (curDoubleeNoteJudgeLevel <= noteJudgeRange.RangeRank &&Mathf.Abs(time - uiDoubleNote.perfectTime) < doubleNote1)
                        {
                            doubleNote1 = Mathf.Abs(time - uiDoubleNote.perfectTime);
                            uIDoubleNote1 = uiDoubleNote;
                            curDoubleeNoteJudgeLevel = noteJudgeRange.RangeRank;
                        }
                    }
                   
                   
                }
            }
        }
        Debug.Log("curSingleeNoteJudgeLevel "+ curSingleeNoteJudgeLevel.ToString()+"  "+ singleJudge.ToString());
        Debug.Log("curDoubleeNoteJudgeLevel "+ curDoubleeNoteJudgeLevel.ToString()+"  "+ doubleNote1.ToString());
        Debug.Log("curDoubleeNoteJudgeLevel1 "+ curDoubleeNoteJudgeLevel1.ToString()+"  "+ doubleNote2.ToString());
        // No candidate found in any kind means no press.
        if (curSingleeNoteJudgeLevel == eNoteJudgeLevel.Miss 
            && curDoubleeNoteJudgeLevel == eNoteJudgeLevel.Miss
            &&curDoubleeNoteJudgeLevel1 == eNoteJudgeLevel.Miss) return;
        var curMinTime =( singleJudge< doubleNote1?singleJudge:doubleNote1);
        curMinTime = curMinTime < doubleNote2 ? curMinTime : doubleNote2;
        // Each kind is tested on its own with ==, so every kind whose distance equals the smallest
        // is pressed.
        if (curMinTime == singleJudge)
        {
            Debug.Log("curSingle");
            UIEventListener.Get(uINode.trs_back.gameObject).onPress(uINode.trs_back.gameObject, true);
        }
        if (curMinTime == doubleNote1)
        {
            Debug.Log("curDouble  "+uIDoubleNote1.bubbleNote.Beat);
            Debug.Log(" IsEnd"+uIDoubleNote1.IsEnd);        
            UIEventListener.Get(uIDoubleNote1.trs_note1_back.gameObject).onPress(uIDoubleNote1.trs_note1_back.gameObject, true);
            // Recording the note here routes the next tap on it to the second-half branch.
            DoubleCache.Add(uIDoubleNote1);
        }
        if (curMinTime == doubleNote2 )
        {
            Debug.Log("curDouble1  "+uIDoubleNote2.bubbleNote.Beat);     
            Debug.Log(" IsEnd"+uIDoubleNote2.IsEnd);       
            UIEventListener.Get(uIDoubleNote2.trs_note2_back.gameObject).onPress(uIDoubleNote2.trs_note2_back.gameObject, true);
            // Marks the second half done, which excludes this note from later taps.
            keys.Add(uIDoubleNote2,"");
        }
    }
}
