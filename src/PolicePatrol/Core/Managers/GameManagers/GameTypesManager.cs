namespace PolicePatrol.Core.Managers.GameManagers
{
    /// <summary>
    /// Keeps the game type being played.
    /// </summary>
    public class GameTypesManager : SingltonFullMonoBehaviour<GameTypesManager>
    {
        public enum GameTypeEnum
        {
            None,
            PistTimeTrial,
            Sibl
        }

        public GameTypeEnum TypeNow { get; private set; }

        public void EnterType(GameTypeEnum type)
        {
            TypeNow = type;
        }

        /// <summary>
        /// Leaves the given type only when it is the current one.
        /// </summary>
        public void ExitTypeNow(GameTypeEnum type)
        {
            if (TypeNow == type)
                TypeNow = GameTypeEnum.None;
        }
    }
}
