/*
 * Wraps one GameBGM as a module. Start creates it if it is absent and then starts it, Update
 * forwards each frame to it, and Dispose releases it. The GUI and late-update hooks do nothing.
 */
namespace BGM
{
    public class BGMModule : Common.IModule, Common.IBGMModule
    {
        GameBGM _gameBGM;

        public void Start()
        {
            InitBGMModule();
        }

        public void Update()
        {
            if (_gameBGM != null)
            {
                _gameBGM.Update();
            }
        }

        public void OnGUI()
        {
           
        }

        public void LateUpdate()
        {

        }

        public GameBGM GetBGM()
        {
            return _gameBGM;
        }

        /// <summary>
        /// An existing instance is reused rather than replaced, so a second call runs Start again
        /// on the same object.
        /// </summary>
        public void InitBGMModule()
        {
            if (_gameBGM == null)
            {
                _gameBGM = new GameBGM();
            }

            _gameBGM.Start();
        }

        public void Dispose()
        {
            if (_gameBGM != null)
            {
                _gameBGM.Dispose();
            }
        }
    }
}
