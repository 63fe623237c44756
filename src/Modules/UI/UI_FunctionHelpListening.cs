/*
 * Sits on a help button. By default a click opens the text help popup with its enum id; otherwise
 * it opens the picture help window with its HelpType. With checkTextConfig set, Awake logs an
 * error and hides the button when no text config exists.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_FunctionHelpListening : MonoBehaviour
    {
        [Header("text help")]
        public UI_FunctionHelp.eFunctionHelpType HelpType;
        [SerializeField] private bool isTextHelp = true;

        [Header("pic help")]
        [SerializeField]
        private global::HelpType picHelp;

        [SerializeField]
        private bool checkTextConfig = false;//检查文本说明是否有配置


        private void Awake()
        {
            // The config check runs only for text help with checking enabled; otherwise the button
            // stays as placed.
            if (isTextHelp && checkTextConfig)
            {
                var data = Config_t_functional_description.Singleton.GetConfig((ushort) HelpType);
                if (data == null)
                {
                    Debug.LogError(string.Format("help {0} config is null", HelpType));
                }

                gameObject.SetActive(data != null);
            }
        }

        /// <summary>
        /// NGUI calls OnClick by message on the object's collider, so no listener is registered
        /// here.
        /// </summary>
        void OnClick()
        {
            if (isTextHelp)
            {
                UIManager.ShowUISync(UIFlag.ui_function_help, (ushort) HelpType);
            }
            else
            {
                // Uses the same call as UI_Help.Create, passing picHelp as the window's extra
                // data.
                UIManager.ShowUISync(UIFlag.ui_help,UIFlag.ui_help,UIFlag.none,false,picHelp,UIFlag.none);
            }
        }
    }
}
