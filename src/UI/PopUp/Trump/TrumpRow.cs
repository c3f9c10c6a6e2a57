using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// A row of the treasure form: its name, its state and a blank icon.
    /// </summary>
    public class TrumpRow : MonoBehaviour
    {
        [SerializeField] protected Text _name;
        [SerializeField] protected Text _state;
        [SerializeField] protected GameObject _icon;

        public void Recycle()
        {
            _icon.SetActive(false);
        }

        protected void Show(string name, string state)
        {
            _name.text = name;
            _state.text = state;
            _icon.SetActive(true);
        }
    }
}
