using UnityEngine;
using System.Text;
using System;

using JsonFx.Json;

/// <summary>
/// Play statistics, kept as one shared instance and stored under the key "Stats". DateTime fields
/// need DateTimeConverter on both read and write.
/// </summary>
public class Stats
{
	private static Stats _instance;
	private static string _key = "Stats";

	// Settings that are saved
	public int[] pegsRemoved=new int[7];
	public int gamesPlayed;
	public int sevenPlusPegsRemovedWithOneBall;
	public int pegsRemovedWithOneBallRecord;
	public int zeroPointsGameOvers;
	public int scoreGame;
	public int scoreGamePerfectRecord;
	public int scoreLast;
	public int scorePrevious;
	public int scoreRecord;
	public int scoreRecordPrevious;
	public int scoreSessionRecord;
	public int scoreSessionRecordPrevious;
	public int scoreDailyRecord;
	public int scoreDailyRecordPrevious;
	public double scoreAverage;
	public int scoreAverageCount;
	public int scoreTotal;
	public int scoreFailedToReport;

	/// <summary>
	/// Its length sets how many recent scores are kept; UpdateRecords and mostRecentScore both
	/// follow it.
	/// </summary>
	public int [] recentScores=new int[12];
	public int recentScoreIdx;

	public int nrOfBronzeMedals;
	public int nrOfSilverMedals;
	public int nrOfGoldMedals;

	public int [] medalsCollected=new int[Medals.nrOfMedals];
	public int [] medalsCollectedGame=new int[Medals.nrOfMedals];
	public int [] medalsReported=new int[Medals.nrOfMedals];

	public int ballBouncesTotal;
	public int pegsRemovedTotal;
	public int secondChancesUsedTotal;
	public int screenClearsGame;
	public int screenClearsTotal;

	public int consecutiveDays=1;
	public int consecutiveDaysRecord;
	public int nrOfUsedThemes;
	public int sevensRemoved;
	public int ignoredUnlockButtons;

	public int coinsBalance;
	public int coinsCollectedGame;
    public int coinsCollectedRecord;
	public int coinsCollectedTotal;

	public int tutorialsCompleted;


	public DateTime lastCalltoRequestReview;
	public int interstitialFrequencyGamesPlayed;
	public float interstitialFrequencySeconds;
	public int secondChanceNrOfRows;
	public float requestReviewFrequencyHours;

	public int defaultInterstitialFrequencyGamesPlayed=3;
	public float defaultInterstitialFrequencySeconds=30f;
	public int defaultSecondChanceNrOfRows=2;
	public float defaultRequestReviewFrequencyHours=12f;

	public DateTime lastPlayedDate;
	public bool skipNextSessionReset;


	/// <summary>
	/// The most recent score.
	/// </summary>
	/// <value>The most recent score.</value>
	public int mostRecentScore
	{
		get
		{
			// Zero until the first recorded score. Once the window is full the index stays at the
			// array length, so the last element is returned.
			if(recentScoreIdx>0)
			{
				return recentScores[recentScoreIdx-1];
			}
			else
			{
				return 0;
			}
		}
	}



	/// <summary>
	/// Gets an instance.
	/// </summary>
	/// <value>The instance.</value>
	public static Stats instance
	{
		get
		{
			if(_instance == null)
				_instance = new Stats();
			return _instance;
		}
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="Stats"/> class.
	/// </summary>
	public Stats()
	{
	}

	/// <summary>
	/// Load this instance.
	/// </summary>
	public void Load()
	{
		SavedData savedStats = SavedData.Load (_key);
        if (savedStats != null) {
				try{
					JsonFx.Json.JsonReaderSettings settings = new JsonFx.Json.JsonReaderSettings ();
		            settings.AddTypeConverter (new DateTimeConverter ());
		            JsonFx.Json.JsonReader reader =
		            new JsonFx.Json.JsonReader (savedStats.decryptedData, settings);
		            _instance = reader.Deserialize<Stats> ();
				}catch(System.Exception){
					_instance = new Stats ();
				}

        } else {
						_instance = new Stats ();
				}
		_instance.interstitialFrequencyGamesPlayed  = _instance.defaultInterstitialFrequencyGamesPlayed;
		_instance.interstitialFrequencySeconds      = _instance.defaultInterstitialFrequencySeconds;
		_instance.secondChanceNrOfRows      		  = _instance.defaultSecondChanceNrOfRows;
		_instance.requestReviewFrequencyHours      = _instance.defaultRequestReviewFrequencyHours;
				CheckDailyRecordAndConsecutiveDays();
				ResetSessionRecord();
	}

	void HandleRemoteUpdate()
	{

		// Each value falls back to its default when Remote Settings has no key of that name.
		_instance.interstitialFrequencyGamesPlayed = RemoteSettings.GetInt("interstitialFrequencyGamesPlayed",_instance.defaultInterstitialFrequencyGamesPlayed);
		_instance.interstitialFrequencySeconds = RemoteSettings.GetFloat("interstitialFrequencySeconds",_instance.defaultInterstitialFrequencySeconds);
		_instance.secondChanceNrOfRows = RemoteSettings.GetInt("secondChanceNrOfRows",
		                                                       _instance.defaultSecondChanceNrOfRows);
		_instance.requestReviewFrequencyHours = RemoteSettings.GetFloat("requestReviewFrequencyHours",
		                                                       _instance.defaultRequestReviewFrequencyHours);
	}

	/// <summary>
	/// Save this instance.
	/// </summary>
	public void Save()
	{
	    StringBuilder sb = new StringBuilder();

		JsonFx.Json.JsonWriterSettings settings=new JsonFx.Json.JsonWriterSettings();
		settings.AddTypeConverter(new DateTimeConverter());
        JsonFx.Json.JsonWriter writer =
        new JsonFx.Json.JsonWriter(sb, settings);
		// Writes the shared instance, not necessarily this object.
		writer.Write(_instance);

	    SavedData.Save(sb.ToString(), _key);
	}


	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset()
	{
		_instance = new Stats();
		this.Save();
	}

	/// <summary>
	/// Resets the reported medals that are displayed on the Medals screen.
	/// This causes the Medal screen button to not flash even though we may have new reported medals. This is 
	/// OK as it is awkward to program around the fact that new medals can only be reported on a game over and we 
	/// can never report new medals after we are back into the main menu. Players are intelligent enough to check 
	/// the medals screen after a game over. In fact, the main purpose of the medal screen is to report medals 
	/// after a game over.
	/// </summary>
	public void ResetReportedMedals()
	{
		for(int i=0;i<Medals.nrOfMedals;i++)
		{
			medalsReported[i]=medalsCollected[i];
		}
	}

	/// <summary>
	/// Resets for new game.
	/// </summary>
	public void ResetForNewGame()
	{
		scoreGame=0;

		// Previous values move forward only when the current one is positive, so a zero after a
		// reset keeps the older previous value.
		if(scoreLast>0)
		{
			scorePrevious=scoreLast;
		}

		if(scoreRecord>0)
		{
			scoreRecordPrevious=scoreRecord;
		}

		if(scoreSessionRecord>0)
		{
			scoreSessionRecordPrevious=scoreSessionRecord;
		}

		if(scoreDailyRecord>0)
		{
			scoreDailyRecordPrevious=scoreDailyRecord;
		}

		screenClearsGame=0;

		for(int i=0;i<medalsCollectedGame.Length;i++)
		{
			medalsCollectedGame[i]=0;
		}
		ResetReportedMedals();
		CheckDailyRecordAndConsecutiveDays();
		// Saved after the streak check so the updated lastPlayedDate is kept.
		Stats.instance.Save();
	}

	/// <summary>
	/// Resets the session record.
	/// </summary>
	public void ResetSessionRecord()
	{
		if(!_instance.skipNextSessionReset)
		{
    		_instance.scoreSessionRecord=0;
			_instance.scoreSessionRecordPrevious=0;
		}
		// One-shot: the flag is cleared on every call, so it spares exactly one reset.
		_instance.skipNextSessionReset=false;
		//skipNextSessionReset added just to skip in this case not to override session values that we like to keep
	}

	/// <summary>
	/// Checks daily record and max successfull consecutive days.
	/// </summary>
	public void CheckDailyRecordAndConsecutiveDays()
	{
		DateTime t = DateTime.Today;
		// lastPlayedDate is set to a midnight below, which makes this a whole-day count. A first
		// run, a gap of more than one day, or a clock moved back all give something other than 0
		// or 1 and restart the streak at 1.
		int days=(int)(t-_instance.lastPlayedDate).TotalDays;
		if(days==0)
		{
			//do nothing just add daily score
		}
		else if(days==1)
		{
			//we should increase our day counter
    		_instance.consecutiveDays++;
		}
		else
		{
			//we should reset our day counter as player has played after 1 day
			_instance.consecutiveDays=1;
		}

		if(_instance.consecutiveDays>_instance.consecutiveDaysRecord)
		{
			_instance.consecutiveDaysRecord=_instance.consecutiveDays;
		}

		if(t.Date!=_instance.lastPlayedDate)
		{
			//if day changed reset daily record score;
			_instance.scoreDailyRecord=0;
			_instance.scoreDailyRecordPrevious=0;
		}

		//lastly update last time we played
		_instance.lastPlayedDate=t;

	}


	/// <summary>
	/// Updates score average.
	/// </summary>
	public void UpdateAverage()
	{
		scoreAverageCount++;
		// Running mean without storing every score: a mean of 100 over 3 games plus a score of 140
		// gives 100 + 40/4 = 110.
		scoreAverage+=(scoreLast-scoreAverage)/scoreAverageCount;
	}

	/// <summary>
	/// Updates the records.
	/// </summary>
	public void UpdateRecords()
	{
		scoreTotal+=scoreLast;

		if(scoreLast>scoreRecord)
		{
			scoreRecord=scoreLast; 
		}

		if(scoreLast>scoreDailyRecord)
		{
			scoreDailyRecord=scoreLast; 
		}

		if(scoreLast>scoreSessionRecord)
		{
			scoreSessionRecord=scoreLast; 
		}

		// Window of the last recentScores.Length scores: filled by index, then shifted left so the
		// oldest drops out and the newest sits in the last slot.
		if(recentScoreIdx>=recentScores.Length)
		{
			for(int i=0;i<recentScores.Length-1;i++)
			{
				recentScores[i]=recentScores[i+1];
			}
			recentScores[recentScores.Length-1]=scoreLast;
		}
		else
		{
			recentScores[recentScoreIdx++]=scoreLast;
		}

		if(coinsCollectedGame>coinsCollectedRecord)
		{
			coinsCollectedRecord=coinsCollectedGame;
		}
	}

	/// <summary>
	/// Awards the medals.
	/// </summary>
	public void AwardMedals()
	{
		// These three add the per-game amounts, so AwardMedals must run once per game; the other
		// three are overwritten with running totals.
		medalsCollected[(int)MedalIndex.TotalScore]+=medalsCollectedGame[(int)MedalIndex.TotalScore];
		medalsCollected[(int)MedalIndex.PegsRemovedWithOneBall]+=medalsCollectedGame[(int)MedalIndex.PegsRemovedWithOneBall];
		medalsCollected[(int)MedalIndex.Combo]+=medalsCollectedGame[(int)MedalIndex.Combo];

		medalsCollected[(int)MedalIndex.SevenPlusPegsRemovedWithOneBall]=sevenPlusPegsRemovedWithOneBall;
		medalsCollected[(int)MedalIndex.SevenRemovedInTotal]=pegsRemoved[6];

		medalsCollected[(int)MedalIndex.ScreenClearsTotal]=instance.screenClearsTotal;

		int count=0;
		//bronze
		for(int i=0;i<medalsCollected.Length;i++)
		{
			// Each threshold is checked separately, so one counter can count toward bronze, silver
			// and gold at once.
			if(medalsCollected[i]>=Medal.valueThresholds[0])//bronze threshold
			{
				count++;
			}
		}
		nrOfBronzeMedals=count;


		count=0;
		//silver
		for(int i=0;i<medalsCollected.Length;i++)
		{
			if(medalsCollected[i]>=Medal.valueThresholds[1])//silver threshold
			{
				count++;
			}
		}
		nrOfSilverMedals=count;


		count=0;
		// gold
		for(int i=0;i<medalsCollected.Length;i++)
		{
			if(medalsCollected[i]>=Medal.valueThresholds[2])//gold threshold
			{
				count++;
			}
		}

		nrOfGoldMedals=count;


		sevensRemoved=pegsRemoved[6];
	}

	/// <summary>
	/// Determines if we Has New Medals 
	/// </summary>
	/// <returns><c>true</c>, if new medals, <c>false</c> otherwise.</returns>
	public bool HasNewMedals()
	{
		for(int i=0;i<medalsCollected.Length;i++)
		{
			// True while any counter has grown since the last ResetReportedMedals.
			if(medalsCollected[i]>medalsReported[i])
			{
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Determines the medal value.
	/// </summary>
	/// <returns>The medal value.</returns>
	/// <param name="amount">Amount.</param>
	public int DetermineMedalValue(int amount)
	{
		// Returns the highest index whose threshold the amount reaches, or -1 when it reaches
		// none.
		for(int i=Medal.valueThresholds.Length-1;i>=0;i--)
		{
			if(amount>=Medal.valueThresholds[i])
				return i;
		}
		return -1;
	}
}
