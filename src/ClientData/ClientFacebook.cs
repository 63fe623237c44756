/*
 * Keeps the flag for whether the player has shared to Facebook today, and broadcasts each change
 * under Str_OnFacebookSharedTodayHandle.
 */
using Common.Messenger;

namespace ClientData
{
	public class ClientFacebook : JallaRa.Network.Utility.CSingleton<ClientFacebook>
	{
        private bool _isSharedToday = false;
        public const string Str_OnFacebookSharedTodayHandle = "OnFacebookSharedTodayHandle";
        /// <summary>
        /// The broadcast fires on every call, even when the value does not change.
        /// </summary>
        public void SetIsSharedToday(bool _data)
        {
            _isSharedToday = _data;
            Messenger<bool>.Broadcast(Str_OnFacebookSharedTodayHandle, _data );
        }
        public bool GetIsSharedToday()
        {
            return _isSharedToday;
        }
	}
}
