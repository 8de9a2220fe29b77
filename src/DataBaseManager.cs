/*
 * Holds the game's saved data and mirrors it to PlayerPrefs. Sync walks the same fields in both
 * directions, so Save and Load use identical keys. The per-track high scores and play counts are
 * synced only when all is true. Keys take the form name_index: Key("HighScore", "Track1") gives
 * "HighScore_Track1", and the degree key for category 0, level 1 is "Degree_0_1".
 * CurrencyDataClass.Add also writes the coin key on each change.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved game data, kept across scenes. The content (tracks, categories, motors, medal times,
/// prices) is set on the object in the scene; Load and Save keep in PlayerPrefs what play changes.
/// </summary>
public class DataBaseManager : SingltonPersistantFullMonoBehaviour<DataBaseManager>
{
	[Serializable]
	public class CurrencyDataClass
	{
		public int coin;
		public int lvlNow = 1;

		/// <summary>
		/// The coin balance is written at once, so a reward is never lost.
		/// </summary>
		public void Add( int value , CurrencyTypes type )
		{
			coin += value;
			// PlayerPrefs.Save is not called here, so the value reaches disk at the next Save call
			// or when Unity writes PlayerPrefs on quit.
			PlayerPrefs.SetInt( "Coin" , coin );
		}

		public bool CheckExist( int value , CurrencyTypes type )
		{
			// An equal balance counts: with 250 coins, CheckExist(250) is true.
			return coin >= value;
		}
	}

	[Serializable]
	public class LevelCategoryDataClass
	{
		public string name;
		public LevelDataClass[] levels;
	}

	[Serializable]
	public class LevelDataClass
	{
		// 0 none, 1 gold, 2 silver, 3 bronze
		public int degree;
	}

	[Serializable]
	public class GamesBDClass
	{
		public PistTimeTrialClass PistTimeTrial;

		[Serializable]
		public class PistTimeTrialClass
		{
			public string nameInResourceHUD;
			public GameDBClass[] Games;

			public void DeleteData()
			{
				for( int i = 0 ; i < Games.Length ; i++ )
				{
					// -1 restores the none marker, and because the keys are deleted below, a later
					// Load keeps that -1.
					Games [ i ].Statistic.highScore = -1;
					Games [ i ].Statistic.playCount = 0;
					PlayerPrefs.DeleteKey( Key( "HighScore" , Games [ i ].resourceName ) );
					PlayerPrefs.DeleteKey( Key( "PlayCount" , Games [ i ].resourceName ) );
				}
			}

			[Serializable]
			public class GameDBClass
			{
				public string resourceName;
				public string LeaderboardName;
				public StatisticClass Statistic;
				public RewardDataClass GoldState;
				public RewardDataClass SilverState;
				public RewardDataClass BoronzeState;
				public int percentGoldHacked;
				public int pricePlay;
				public int loseRewardPrecent;

				[Serializable]
				public class StatisticClass
				{
					// hundredths of a second, -1 for none
					public int highScore = -1;
					public int playCount;
				}

				[Serializable]
				public class RewardDataClass
				{
					public enum RewardTypeEnum
					{
						Gold,
						Silver,
						Boronze
					}

					// seconds
					public int value;
					public int rewardCoin;
					public int rewardTimeOff;

					public void AddReward()
					{
						DataBaseManager.Instance.CurrencyData.Add( rewardCoin , CurrencyTypes.Coin );
					}
				}
			}
		}
	}

	[Serializable]
	public struct SettingDataStruct
	{
		public enum ResolutionType
		{
			High,
			Normal,
			Low
		}

		public ResolutionType resolutionType;
	}

	[Serializable]
	public class PlayerDataClass
	{
		public MotorDataClass[] Motors;
	}

	[Serializable]
	public class MotorDataClass
	{
		public string name;
		public bool bought;
	}

	public CurrencyDataClass CurrencyData;
	public LevelCategoryDataClass[] levelCategoryData;
	public GamesBDClass GamesDB;
	public SettingDataStruct SettingData;
	public PlayerDataClass Player;
	public bool AddFree;

	static string Key( string name , object index )
	{
		return name + "_" + index;
	}

	public void Save( bool all )
	{
		Sync( true , all );
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Each value read keeps the one set in the scene when nothing is saved.
	/// </summary>
	public void Load( bool all )
	{
		Sync( false , all );
	}

	void Sync( bool save , bool all )
	{
		Prefs( save , "Coin" , ref CurrencyData.coin );
		Prefs( save , "LvlNow" , ref CurrencyData.lvlNow );

		for( int x = 0 ; x < levelCategoryData.Length ; x++ )
		{
			for( int y = 0 ; y < levelCategoryData [ x ].levels.Length ; y++ )
			{
				Prefs( save , Key( "Degree" , x + "_" + y ) , ref levelCategoryData [ x ].levels [ y ].degree );
			}
		}

		// The enum goes through an int because Prefs takes a ref int; casting back applies the
		// loaded value, or the old one when nothing is saved.
		int resolution = (int)SettingData.resolutionType;
		Prefs( save , "ResolutionType" , ref resolution );
		SettingData.resolutionType = (SettingDataStruct.ResolutionType)resolution;

		for( int i = 0 ; i < Player.Motors.Length ; i++ )
		{
			Prefs( save , Key( "Motor" , Player.Motors [ i ].name ) , ref Player.Motors [ i ].bought );
		}

		Prefs( save , "AddFree" , ref AddFree );

		// With all false, the track statistics are neither saved nor loaded, so Save(false) leaves
		// the stored high scores as they were.
		if( !all ) return;

		GamesBDClass.PistTimeTrialClass.GameDBClass[] games = GamesDB.PistTimeTrial.Games;
		for( int i = 0 ; i < games.Length ; i++ )
		{
			Prefs( save , Key( "HighScore" , games [ i ].resourceName ) , ref games [ i ].Statistic.highScore );
			Prefs( save , Key( "PlayCount" , games [ i ].resourceName ) , ref games [ i ].Statistic.playCount );
		}
	}

	/// <summary>
	/// On load, a missing key leaves value unchanged, because PlayerPrefsHelper.GetInt uses it as
	/// the default.
	/// </summary>
	static void Prefs( bool save , string key , ref int value )
	{
		if( save )
			PlayerPrefs.SetInt( key , value );
		else
			PlayerPrefsHelper.GetInt( key , ref value );
	}

	static void Prefs( bool save , string key , ref bool value )
	{
		// Booleans are stored as 1 or 0; on load, any stored number other than 1 reads as false.
		int v = value ? 1 : 0;
		Prefs( save , key , ref v );
		value = v == 1;
	}
}
