/*
 * Defines the form ids and the form base class. UIManager calls Init once after loading,
 * OnFormShow on each show, OnFormHide on close, and OnFormDiscover when the form is on top again.
 * The base versions only set the GameObject active or inactive. The Canvas and GraphicRaycaster
 * helpers switch a form's drawing and its touch.
 */
using System;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Base
{
    /// <summary>
    /// Each form's script bears the name of its id.
    /// </summary>
    public enum UIFormId
    {
        UIExitForm,
        UIConfirmForm,
        UIBoxRewardForm,
        UIChangeEquipForm,
        UITrumpForm,
        UIRoleSelectBar,
        UISlotInfoForm,
        UIForgeForm,
        UIBubbleTopForm,
    }

    /// <summary>
    /// 界面基类
    /// </summary>
    public class BaseForm : MonoBehaviour
    {
        public virtual void Init()
        {
        }

        public virtual void OnFormShow(params object[] param)
        {
            gameObject.SetActive(true);
        }

        public virtual void OnFormHide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The form is on top again after the one above it closed.
        /// </summary>
        public virtual void OnFormDiscover()
        {
        }

        /// <summary>
        /// A button of the form was clicked.
        /// </summary>
        public virtual void OnClick(GameObject button)
        {
        }

        public void CloseForm()
        {
            // The class name must match an id. For example, a UITrumpForm instance closes
            // UIFormId.UITrumpForm; a name with no matching id makes Enum.Parse throw.
            CloseForm(Enum.Parse<UIFormId>(GetType().Name));
        }

        public void CloseForm(UIFormId id)
        {
            MonoBehaviourSingleton<UIManager>.Instance.CloseForm(id);
        }

        public void ShowForm(UIFormId id, params object[] param)
        {
            MonoBehaviourSingleton<UIManager>.Instance.ShowForm(id, param);
        }

        public virtual void EnableFormCanvas()
        {
            // This helper and the canvas and touch helpers below need that component on the form's
            // own GameObject.
            GetComponent<Canvas>().enabled = true;
        }

        public virtual void DisableFormCanvas()
        {
            GetComponent<Canvas>().enabled = false;
        }

        public void EnableFormTouch()
        {
            GetComponent<GraphicRaycaster>().enabled = true;
        }

        public void DisableFormTouch()
        {
            // With touch off, the host refuses clicks and toggles on this form.
            GetComponent<GraphicRaycaster>().enabled = false;
        }
    }
}
