/*
 * Editable quick-reply field whose Init applies the configured chat character limit and fills in
 * the text, while Content returns the current edit.
 */
using UnityEngine;

namespace Modules.UI
{
    public class UI_Cell_quickReplyInput : MonoBehaviour
    {
        [SerializeField] private UIInput input;

        public string Content
        {
            get { return input.value; }
        }

        public void Init(string str)
        {
            input.characterLimit = Config_t_system_config.Singleton.ChatCharLimit;
            input.value          = str;
        }
    }
}
