namespace Assets.Scripts.General
{
    /// <summary>
    /// 界面文字
    /// </summary>
    public static class GameConst
    {
        public const string StringConfirm = "Confirm";
        public const string StringTaskRewardText = "Task Reward";
        public const string StringArenaRewardText = "Arena Chest";
        public const string StringNetConnectErr = "Connection lost, please log in again";
        /// <summary>
        /// {0} role name, {1} combat score
        /// </summary>
        public const string StringSummaryTitle = "{0}  Combat {1}";
        /// <summary>
        /// {0} role name
        /// </summary>
        public const string StringAttributeTitle = "{0} treasure attributes";
    }
}
