/*
 * Track run results; UIMiniGameStateController shows them by name from an int.
 */
namespace PolicePatrol.Core.Managers.GamePlay.GameType.Rewards
{
    public enum PistGameStateEnum
    {
        Gold,
        Silver,
        Bronze,
        Failed
    }
}
