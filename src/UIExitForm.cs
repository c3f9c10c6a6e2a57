/*
 * Exit confirmation popup: Confirm writes PlayerPrefs to disk and quits the application, and Close
 * only closes the form.
 */
using Assets.Scripts.UI.Base;
using UnityEngine;

namespace Assets.Scripts.UI.PopUp
{
    /// <summary>
    /// 确认退出界面
    /// </summary>
    public class UIExitForm : BaseForm
    {
        /// <summary>
        /// 用于显示界面的RectTransform
        /// </summary>
        [SerializeField]
        RectTransform _recTransform;
        public void InitUI()
        {
            // A zero sizeDelta makes the rect exactly the size of its anchor area.
            _recTransform.sizeDelta = Vector2.zero;
        }

        public override void OnClick(GameObject button)
        {
            switch (button.name)
            {
                case "Close":
                    {
                        CloseForm();
                    }
                    break;
                case "Confirm":
                    {
                        //结束程序
                        PlayerPrefs.Save();
                        // Quit comes after the explicit save so preferences set this session are
                        // written first; Application.Quit has no effect in the editor.
                        Application.Quit();
                    }
                    break;
            }
        }
    }
}
