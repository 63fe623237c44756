/*
 * Plain record of a write time, text content, role ID and author name, with no behaviour.
 */
using System;

namespace ClientData;

public class LoverDiaryContent
{
    public DateTime writTime;

    public string content;

    public uint roleId;

    public string authorName;
}
