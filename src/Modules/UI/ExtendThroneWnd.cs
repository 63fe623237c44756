/*
 * Holds only a public preWnd UI flag; the class has no behavior.
 */
using UnityEngine;

namespace Modules.UI
{
    public class ExtendThroneWnd 
    {
        public UIFlag preWnd;
    }
}
