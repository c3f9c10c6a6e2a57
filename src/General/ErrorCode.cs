using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.Base;

namespace Assets.Scripts.General
{
    public static class ErrorCode
    {
        public const string TIP_SESSION_INVALID = "Your session has expired, please log in again";

        /// <summary>
        /// Shows the confirm dialog with the tip; its Confirm logs in again.
        /// </summary>
        public static void ErrorRefreshLogin(string tip)
        {
            MonoBehaviourSingleton<UIManager>.Instance.ShowForm(UIFormId.UIConfirmForm, tip, (System.Action)DataManager.Instance.Login);
        }
    }
}
