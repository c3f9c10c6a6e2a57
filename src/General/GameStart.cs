/*
 * Starts the game: when this component wakes, it asks DataManager to log in.
 */
using Assets.Scripts.Core.Manager;
using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// 游戏入口
    /// </summary>
    public class GameStart : MonoBehaviour
    {
        private void Awake()
        {
            DataManager.Instance.Login();
        }
    }
}
