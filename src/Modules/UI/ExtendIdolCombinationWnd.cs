using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using JallaRa;

namespace Modules.UI
{
    //扩展界面
    public class ExtendIdolCombinationWnd
    {
        //上一个界面
        public UIFlag preWnd;
    }
}
