using System.Collections.Generic;
using ClientData;
using Common;

namespace WeddingSite
{
    /// <summary>
    /// Module wrapper that owns the running wedding ceremony (one WeddingSiteControl at a time):
    /// the marry room begins it with copies of the room's players, the control's return-to-room
    /// step and the restart end it.
    /// </summary>
    public class WeddingSiteModule : IModule, IWeddingSiteModule
    {
        WeddingSiteControl _control;

        public void Start()
        {
        }

        public void Update()
        {
            if (_control != null)
            {
                _control.Update();
            }
        }

        public void LateUpdate()
        {
        }

        public void OnGUI()
        {
        }

        public void BeginWeddingSite(List<RoomPlayerData> players)
        {
            EndWeddingSite();
            _control = new WeddingSiteControl();
            _control.Load(players);
        }

        /// <summary>
        /// Safe to call when no ceremony runs (the restart calls it unconditionally).
        /// </summary>
        public void EndWeddingSite()
        {
            if (_control == null)
            {
                return;
            }

            var control = _control;
            _control = null;
            control.Destroy();
        }
    }
}
