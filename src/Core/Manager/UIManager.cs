/*
 * Loads each form from the prefab at Resources/UI/<id> on first request and caches it by id. It
 * instantiates the form under the manager's transform, runs Init, and deactivates it. Showing a
 * form moves it to the end of the shown list and to the last sibling, so it draws on top. Closing
 * a form removes it and hides it; if it was on top, the new top form gets OnFormDiscover.
 */
using System.Collections.Generic;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using UnityEngine;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// 界面管理: loads each form once under its own transform and keeps the shown forms in order,
    /// the last on top.
    /// </summary>
    public class UIManager : MonoBehaviourSingleton<UIManager>
    {
        /// <summary>
        /// Holds every loaded form, shown or not.
        /// </summary>
        private readonly Dictionary<UIFormId, BaseForm> _forms = new Dictionary<UIFormId, BaseForm>();
        /// <summary>
        /// Lists the shown form ids in showing order, with the last one on top.
        /// </summary>
        private readonly List<UIFormId> _shownForms = new List<UIFormId>();

        public BaseForm GetForm(UIFormId id)
        {
            BaseForm form;
            if (!_forms.TryGetValue(id, out form))
            {
                GameObject prefab = Resources.Load<GameObject>("UI/" + id);
                if (prefab == null)
                {
                    Debug.LogError("No form " + id);
                    // A missing prefab is not cached, so the next request tries to load it again.
                    return null;
                }
                form = Instantiate(prefab, transform).GetComponent<BaseForm>();
                _forms[id] = form;
                form.Init();
                // The form stays inactive until OnFormShow activates it.
                form.gameObject.SetActive(false);
            }
            return form;
        }

        public BaseForm GetShowForm(UIFormId id)
        {
            // A loaded but hidden form gives null.
            return _shownForms.Contains(id) ? _forms[id] : null;
        }

        public void ShowForm(UIFormId id, params object[] param)
        {
            BaseForm form = GetForm(id);
            if (form == null)
            {
                return;
            }
            // Removing before adding moves an already shown form to the top without a duplicate.
            _shownForms.Remove(id);
            _shownForms.Add(id);
            form.transform.SetAsLastSibling();
            form.OnFormShow(param);
        }

        public void CloseForm(UIFormId id)
        {
            int index = _shownForms.IndexOf(id);
            if (index < 0)
            {
                return;
            }
            _shownForms.RemoveAt(index);
            // After RemoveAt, index equals the new count only for the last entry. For example,
            // with [A, B, C] shown, closing C is at index 2 and the count is 2, so C was on top.
            // Closing B is at index 1, so it was not.
            bool wasOnTop = index == _shownForms.Count;
            _forms[id].OnFormHide();
            if (wasOnTop && _shownForms.Count > 0)
            {
                _forms[_shownForms[_shownForms.Count - 1]].OnFormDiscover();
            }
        }
    }
}
