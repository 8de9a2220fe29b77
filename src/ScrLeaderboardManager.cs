/// <summary>
/// Keeps the name of the leaderboard the current game reports to.
/// </summary>
public class ScrLeaderboardManager : MonoBehaviourSinglton<ScrLeaderboardManager>
{
	public string leaderboardNow;

	public void SetState( string leaderboardName )
	{
		leaderboardNow = leaderboardName;
	}
}
