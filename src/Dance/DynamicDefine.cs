/*
 * Declares an empty internal class DynamicDefine with no members.
 */
using UnityEngine;
using Common;
using ClientData;

namespace Dance
{
    class DynamicDefine
    {
    }
}
