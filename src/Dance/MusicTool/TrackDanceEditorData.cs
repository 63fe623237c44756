/*
 * Editor asset holding track rounds and the links between them, with a separate round list and
 * link list for easy, normal and hard; it has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dance.MusicTool
{
public class TrackDanceEditorData : ScriptableObject
{
    public List<TrackRound> EasyData = new List<TrackRound>();
    public List<TrackRound> NormalData = new List<TrackRound>();
    public List<TrackRound> HardData = new List<TrackRound>();
    public List<TrackRoundLink> EasyLink = new List<TrackRoundLink>();
    public List<TrackRoundLink> NormalLink = new List<TrackRoundLink>();
    public List<TrackRoundLink> HardLink = new List<TrackRoundLink>();
}


}
