/*
 * Names the reward box kinds: the task box and the server arena box.
 */
namespace Assets.Scripts.General
{
    public enum BoxRewardType
    {
        TaskBox,
        ServerArenaBox,
    }
}
