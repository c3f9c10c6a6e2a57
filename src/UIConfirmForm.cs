/*
 * A confirm dialog whose layout and callbacks depend on how many params it receives. 2 give a
 * message and a confirm action with one button; 3 add an action for the close button; 5 give a
 * message, two button labels, and confirm and cancel actions with the two-button layout. Confirm
 * and cancel actions get CloseForm appended, so pressing them runs the caller's action and then
 * closes, and after a handler runs all three actions are cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.UI.Base;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp
{
    public class UIConfirmForm : BaseForm
    {
        public Text DescribeText;
        public Text SingleConfirmText;
        public Text ConfirmText;
        public Text CancelText;

        public GameObject[] SingleConfirmGameObjects;
        public GameObject[] CheckBoxGameObjects;
        private event System.Action ConfirmAction;
        private event System.Action CancelAction;
        private event System.Action CloseAction;

        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            bool multiType = false;
            if (param.Length == 2)
            {
                DescribeText.text = param[0] as string;
                SingleConfirmText.text = GameConst.StringConfirm;
                // as yields null for a value that is not an Action, and adding CloseForm to null
                // leaves just CloseForm, so the button still closes the form.
                ConfirmAction = param[1] as System.Action;
                ConfirmAction += CloseForm;
            }
            else if (param.Length == 5)
            {
                multiType = true;
                DescribeText.text = param[0] as string;
                ConfirmText.text = param[1] as string;
                CancelText.text = (string)param[2];
                ConfirmAction = param[3] as System.Action;
                CancelAction = param[4] as System.Action;
                ConfirmAction += CloseForm;
                CancelAction += CloseForm;
            }
            else if (param.Length == 3)
            {
                DescribeText.text = param[0] as string;
                SingleConfirmText.text = GameConst.StringConfirm;
                ConfirmAction = param[1] as System.Action;
                ConfirmAction += CloseForm;
                CloseAction = param[2] as System.Action;
            }
            // Any other param count changes no text or action and gets the single-button layout.
            for (int i = 0; i < SingleConfirmGameObjects.Length; i++)
            {
                SingleConfirmGameObjects[i].SetActive(!multiType);
            }
            for (int i = 0; i < CheckBoxGameObjects.Length; i++)
            {
                CheckBoxGameObjects[i].SetActive(multiType);
            }
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            switch (button.name)
            {
                case "Close":
                    {
                        // The form closes before CloseAction runs, and the actions are cleared
                        // only when one was set.
                        CloseForm();
                        if (CloseAction != null)
                        {
                            CloseAction();
                            ClearAction();
                        }
                    }
                    break;
                case "Confirm":
                    {
                        if (ConfirmAction != null)
                        {
                            ConfirmAction();
                            ClearAction();
                        }
                    }
                    break;
                case "Cancel":
                    {
                        if (CancelAction != null)
                        {
                            CancelAction();
                            ClearAction();
                        }
                    }
                    break;
            }
        }

        private void ClearAction()
        {
            CloseAction = null;
            ConfirmAction = null;
            CancelAction = null;
        }
    }
}
