/*
 * Holds the game's global state as static fields and persists it with PlayerPrefs. LoadGameSetting
 * fills the fields and the star, score and free-play dictionaries, and SaveGameSetting writes them
 * back. Gameplay code reads and changes the statics directly, while the Update*, Use*Item,
 * GetDotCash and OnRate methods save after each change. A level round runs LoadLevelInformation,
 * then play, then LevelPlayOver, which grades levelplayScore against the targets table. A
 * free-play round runs SelectFreePlay, then FreePlayOver, with best scores kept per colour count
 * from 3 to 8.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSetting
{
	public enum PlayMode {freeplay, levelplay};
	public enum GameState {ready, play, waitforplay, gameover, itemuse, tutorial};
	
	/// <summary>
	/// This is a prefix key: a colour count is appended, so the best score for 5 colours lives
	/// under BEST_FREEPLAY_SCORE_5; most other keys are used as they stand.
	/// </summary>
	public static readonly string BEST_FREEPLAY_SCORE ="BEST_FREEPLAY_SCORE_";
	public static readonly string DOT_CASH ="DOT_CASH";
	public static readonly string FREEPLAY_COLORS ="FREEPLAY_COLORS";
	public static readonly string TIME_ITEMCOUNT ="TIME_ITEMCOUNT";
	public static readonly string BOMB_ITEMCOUNT ="BOMB_ITEMCOUNT";
	public static readonly string COLOR_ITEMCOUNT ="COLOR_ITEMCOUNT";
	public static readonly string ADREMOVE_ITEM ="ADREMOVE_ITEM";
	public static readonly string SIDE_GRAVITY ="SIDE_GRAVITY";
	public static readonly string NICK_NAME ="NICK_NAME";
	public static readonly string BLENDNESS ="BLENDNESS";
	public static readonly string SOUND_VOLUMN ="SOUND_VOLUMN";
	public static readonly string MUSIC_VOLUMN ="MUSIC_VOLUMN";
	public static readonly string MAX_LEVEL ="MAX_LEVEL";
	/// <summary>
	/// LEVEL_STAR and LEVEL_SCORE are prefixes too; the 1-based level number is appended, giving
	/// LEVELSTAR_7 for level 7.
	/// </summary>
	public static readonly string LEVEL_STAR ="LEVELSTAR_";
	public static readonly string LEVEL_SCORE ="LEVELSCORE_";
	public static readonly string MUTE_SOUND ="MUTE_SOUND";
	public static readonly string MUTE_MUSIC ="MUTE_MUSIC";
	public static readonly string REVIEW_LEVEL ="REVIEW_LEVEL";
	public static readonly string IS_RATED ="IS_RATED";
	public static readonly string IS_FIRST_FREEPLAY ="IS_FIRST_FREEPLAY";
	public static readonly string IS_FIRST_LEVELPLAY ="IS_FIRST_LEVELPLAY";
	
	
	/// <summary>
	/// Upper bound of the per-level load and save loops; level_targets has exactly this many
	/// entries.
	/// </summary>
	public static int MAX_LEVEL_COUNT = 100;
		
	public static PlayMode playMode = PlayMode.freeplay;
	
	public static GameState gameState = GameState.ready;
	
	public static bool isPaused = false;
	
	public static int freePlayColors = 5;
	
	/// <summary>
	/// Flags like this are ints holding 0 or 1 because they round-trip through PlayerPrefs.GetInt
	/// and SetInt.
	/// </summary>
	public static int isSideGravity = 0;
	
	public static int isBlendness = 0;
	
	public static string nick_name = string.Empty;
	
	public static float soundVolumn = 1.0f;
	
	public static float musicVolumn = 1.0f;
	
	public static int muteSound = 0;
	
	public static int muteMusic = 0;
	
	public static int max_level = 1;
	
	/// <summary>
	/// Keyed by the full prefixed string, not the number: levelStars uses LEVELSTAR_n, bestScores
	/// LEVELSCORE_n, freeplayBestScores BEST_FREEPLAY_SCORE_c.
	/// </summary>
	public static Dictionary<string, int> levelStars = new Dictionary<string, int>();
	public static Dictionary<string, int> bestScores = new Dictionary<string, int>();
	public static Dictionary<string, int> freeplayBestScores = new Dictionary<string, int>();
	
	/// <summary>
	/// cur_level is 1-based and indexes level_targets as cur_level-1, so it must stay within
	/// 1..100.
	/// </summary>
	public static int cur_level = 1;
	//TargetScores
	public static int[] level_targets = new int[]
	{
		150, 165, 172, 186, 200, 192, 204, 196, 188, 232,
		214, 222, 212, 220, 232, 224, 208, 198, 226, 206,
		215, 236, 222, 242, 250, 300, 310, 320, 232, 246,
		258, 265, 272, 286, 300, 376, 304, 296, 288, 232,
		314, 322, 320, 332, 324, 308, 368, 326, 306, 315,
		350, 265, 322, 356, 300, 292, 304, 296, 288, 332,
		314, 322, 312, 320, 332, 324, 308, 298, 326, 306,
		315, 336, 322, 342, 350, 300, 310, 320, 332, 346,
		314, 322, 312, 320, 332, 324, 308, 398, 426, 406,
		415, 436, 412, 422, 452, 430, 448, 462, 478, 500
	};
	
	/// <summary>
	/// Starting seconds for a level round; LoadLevelInformation copies it into play_time, and
	/// UseExtraTimeItem adds 60 to play_time.
	/// </summary>
	public static float default_time = 60.0f;
	public static float play_time = 0.0f;
	
	public static int levelplayScore = 0;
	
	/// <summary>
	/// dotCash is the saved balance; the two round totals grow during play without saving, and
	/// FreePlayOver adds freeplayDotCash into dotCash through GetDotCash.
	/// </summary>
	public static int dotCash = 0;
	public static int freeplayDotCash = 0;
	public static int levelplayDotCash = 0;
	
	public static int extraTimeItemCount = 1;
	public static int bombItemCount = 1;
	public static int colorItemCount = 1;
	public static int adRemoveItem = 0;
	
	/// <summary>
	/// Once-per-round flags reset by LoadLevelInformation; each Use*Item method refuses a second
	/// use while its flag is set.
	/// </summary>
	public static bool isUsedExtraItem = false;
	public static bool isUsedBombItem = false;
	public static bool isUsedColorItem = false;
	
	public static bool timeOut = false;
	public static bool isUsedOverTime = false;
	public static bool isFirst = false;
	
	public static bool isOpenedHelpTip = false;
		
	/// <summary>
	/// Sum of all positive level stars, recomputed by both LoadGameSetting and SaveGameSetting.
	/// </summary>
	public static int starCount = 0;
	
	/// <summary>
	/// reviewLevel is the rate-prompt stage (below 15, 15 to 24, 25 and up) advanced by OnRate;
	/// isRated equal to 1 stops the prompt.
	/// </summary>
	public static int reviewLevel = 0;
	public static int isRated = 0;
	
	public static int isFirstFreePlay = 1;
	public static int isFirstLevelPlay = 1;
	
	//freeplay
	public static int freeplayScore = 0;
		
	/// <summary>
	/// Each read passes the field's current value as the default, so on a first run with no saved
	/// keys the initial values above stay in place.
	/// </summary>
	public static void LoadGameSetting()
	{
		freePlayColors = PlayerPrefs.GetInt(FREEPLAY_COLORS, freePlayColors);
		isSideGravity = PlayerPrefs.GetInt(SIDE_GRAVITY, isSideGravity);
		
		dotCash = PlayerPrefs.GetInt(DOT_CASH, dotCash);
		extraTimeItemCount = PlayerPrefs.GetInt(TIME_ITEMCOUNT, extraTimeItemCount);
		bombItemCount = PlayerPrefs.GetInt(BOMB_ITEMCOUNT, bombItemCount);
		colorItemCount = PlayerPrefs.GetInt(COLOR_ITEMCOUNT, colorItemCount);
		adRemoveItem = PlayerPrefs.GetInt(ADREMOVE_ITEM, adRemoveItem);
		
		isBlendness = PlayerPrefs.GetInt(BLENDNESS, isBlendness);
		nick_name = PlayerPrefs.GetString(NICK_NAME, nick_name);
		soundVolumn = PlayerPrefs.GetFloat(SOUND_VOLUMN, soundVolumn);
		musicVolumn = PlayerPrefs.GetFloat(MUSIC_VOLUMN, musicVolumn);
		max_level = PlayerPrefs.GetInt(MAX_LEVEL, max_level);
		
		muteSound = PlayerPrefs.GetInt(MUTE_SOUND, muteSound);
		muteMusic = PlayerPrefs.GetInt(MUTE_MUSIC, muteMusic);
				
		reviewLevel = PlayerPrefs.GetInt(REVIEW_LEVEL, reviewLevel);
		isRated = PlayerPrefs.GetInt(IS_RATED, isRated);
		
		isFirstFreePlay = PlayerPrefs.GetInt(IS_FIRST_FREEPLAY, isFirstFreePlay);
		isFirstLevelPlay = PlayerPrefs.GetInt(IS_FIRST_LEVELPLAY, isFirstLevelPlay);
		
		// Cleared first because Dictionary.Add throws on a key that already exists, and this
		// method can run more than once.
		freeplayBestScores.Clear();
		// Loads colour counts 3 to 8; missing keys read as 0.
		for(int i=3; i<=8; i++)
		{
			int score = PlayerPrefs.GetInt((BEST_FREEPLAY_SCORE+i.ToString()), 0);
			freeplayBestScores.Add(BEST_FREEPLAY_SCORE+i.ToString(), score);
		}
		
		levelStars.Clear();
		bestScores.Clear();
		starCount = 0;
		// Rebuilds stars and best scores for levels 1..MAX_LEVEL_COUNT and totals the stars as it
		// goes; a level with 2 and one with 3 give starCount 5.
		for(int level=1; level<=MAX_LEVEL_COUNT; level++)
		{
			int star = PlayerPrefs.GetInt((LEVEL_STAR+level.ToString()), 0);
			levelStars.Add((LEVEL_STAR+level.ToString()), star);
			if(star > 0)
			{
				starCount += star;
			}
			
			int score = PlayerPrefs.GetInt((LEVEL_SCORE+level.ToString()), 0);
			bestScores.Add((LEVEL_SCORE+level.ToString()), score);
		}
	}
	
	/// <summary>
	/// Writes every field back, then PlayerPrefs.Save flushes the changes to disk.
	/// </summary>
	public static void SaveGameSetting()
	{
		PlayerPrefs.SetInt(FREEPLAY_COLORS, freePlayColors);
		PlayerPrefs.SetInt(SIDE_GRAVITY, isSideGravity);		
		PlayerPrefs.SetInt(DOT_CASH, dotCash);
		PlayerPrefs.SetInt(TIME_ITEMCOUNT, extraTimeItemCount);
		PlayerPrefs.SetInt(BOMB_ITEMCOUNT, bombItemCount);
		PlayerPrefs.SetInt(COLOR_ITEMCOUNT, colorItemCount);
		PlayerPrefs.SetInt(ADREMOVE_ITEM, adRemoveItem);
		
		PlayerPrefs.SetInt(BLENDNESS, isBlendness);
		PlayerPrefs.SetString(NICK_NAME, nick_name);
		PlayerPrefs.SetFloat(SOUND_VOLUMN, soundVolumn);
		PlayerPrefs.SetFloat(MUSIC_VOLUMN, musicVolumn);
		PlayerPrefs.SetInt(MAX_LEVEL, max_level);
		
		PlayerPrefs.SetInt(MUTE_MUSIC, muteMusic);
		PlayerPrefs.SetInt(MUTE_SOUND, muteSound);
		
		PlayerPrefs.SetInt(REVIEW_LEVEL, reviewLevel);
		PlayerPrefs.SetInt(IS_RATED, isRated);

		PlayerPrefs.SetInt(IS_FIRST_FREEPLAY, isFirstFreePlay);
		PlayerPrefs.SetInt(IS_FIRST_LEVELPLAY, isFirstLevelPlay);
		
		// Writes colour counts 3 to 8 only; a best score under another colour count stays in
		// memory and is not saved.
		for(int i=3;i<=8;i++)
		{
			int score = 0;
			if(freeplayBestScores.TryGetValue((BEST_FREEPLAY_SCORE+i.ToString()), out score))
			{
				PlayerPrefs.SetInt((BEST_FREEPLAY_SCORE+i.ToString()), score);
			}
			else
			{
				PlayerPrefs.SetInt((BEST_FREEPLAY_SCORE+i.ToString()), 0);
			}
		}
		
		// Recounted from the dictionary so it includes any UpdateStar made since loading.
		starCount = 0;
		for(int level=1; level<=MAX_LEVEL_COUNT; level++) 
		{
			int star = GetStar(level);
			PlayerPrefs.SetInt((LEVEL_STAR+level.ToString()), star);
			if(star > 0)
			{
				starCount += star;
			}
			
			int score = GetBestScore(level);
			PlayerPrefs.SetInt((LEVEL_SCORE+level.ToString()), score);
		}
					
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Returns 0 for a level with no entry; the two best-score getters below follow the same rule.
	/// </summary>
	public static int GetStar(int level)
	{
		int star = 0;
		string key = LEVEL_STAR+level.ToString();
		if(levelStars.TryGetValue(key, out star))
		{
			return star;
		}
		return 0;
	}
	
	public static int GetBestScore(int level)
	{
		int score = 0;
		string key = LEVEL_SCORE+level.ToString();
		if(bestScores.TryGetValue(key, out score))
		{
			return score;
		}
		return 0;
	}
	
	public static int GetFreePlayBestScore()
	{
		int score = 0;
		// Keyed by the current freePlayColors, so changing the colour count switches which best
		// score is read.
		string key = BEST_FREEPLAY_SCORE+freePlayColors.ToString();
		if(freeplayBestScores.TryGetValue(key, out score))
		{
			return score;
		}
		return 0;
	}
	
	public static int GetFreePlayBestScore(int colors)
	{
		int score = 0;
		string key = BEST_FREEPLAY_SCORE+colors.ToString();
		if(freeplayBestScores.TryGetValue(key, out score))
		{
			return score;
		}
		return 0;
	}
	
	/// <summary>
	/// Replaces the stored best when the new score is equal or higher, adds it if absent, and saves
	/// all settings on every call.
	/// </summary>
	public static void UpdateFreePlayBestScore(int score)
	{
		int old_score = 0;
		string key = BEST_FREEPLAY_SCORE+freePlayColors.ToString();
		if(freeplayBestScores.TryGetValue(key, out old_score))
		{
			if(old_score <= score)
			{
				freeplayBestScores[key] = score;
			}
		}
		else
		{
			freeplayBestScores.Add(key, score);
		}
		
		
		SaveGameSetting();
	}
	
	/// <summary>
	/// Resets round state, then loads the free-play scene by name through Application.LoadLevel.
	/// </summary>
	public static void SelectFreePlay()
	{
		gameState = GameState.ready;
		playMode = PlayMode.freeplay;
		
		freeplayDotCash = 0;
		freeplayScore = 0;
		
		Application.LoadLevel("FreePlayScreen");
	}
			
	/// <summary>
	/// Score for a break of n dots is n*(n-1): 2 gives 2, 5 gives 20, and fewer than 2 gives 0, so
	/// larger breaks pay far more.
	/// </summary>
	public static int GetScore(int breakCount)
	{
		int score = 0;
		if(breakCount >= 2)
		{
			score =  breakCount * (breakCount-1);
		}
			
		return score;
	}
	
	/// <summary>
	/// Adds to the saved balance and saves at once; the two methods below only grow per-round
	/// totals and do not save.
	/// </summary>
	public static void GetDotCash(int count)
	{
		dotCash += count;
		SaveGameSetting();
	}
	
	public static void GetFreePlayDotCash(int count)
	{
		freeplayDotCash += count;
	}
	
	public static void GetLevelPlayDotCash(int count)
	{
		levelplayDotCash += count;
	}
	
	/// <summary>
	/// A tie counts as a new high score because of &gt;=, so a first round scoring 0 against no
	/// saved best returns true; the round's dotcash is banked either way.
	/// </summary>
	public static bool FreePlayOver()
	{
		bool isNewHighScore = false;
		if(freeplayScore >= GetFreePlayBestScore())
		{
			UpdateFreePlayBestScore(freeplayScore);
			isNewHighScore = true;
		}
		
		GetDotCash(freeplayDotCash);
		
		return isNewHighScore;
	}
	
	/// <summary>
	/// Grades levelplayScore against cur_level's thresholds. Level 1 gives 150, 200 and 300, so 210
	/// clears with 2 stars and 140 fails with star 0. On a clear, best score and stars each keep
	/// the higher value, and each update saves.
	/// </summary>
	public static bool LevelPlayOver(out int star)
	{
		bool isGameClear = false;
		
		int[] targetScores = GetLevelStarScore(cur_level);
		
		if(GameSetting.levelplayScore >= targetScores[0])
		{
			isGameClear = true;
			
			if(GameSetting.levelplayScore >= targetScores[2])
			{
				star = 3;
			}
			else if(GameSetting.levelplayScore >= targetScores[1])
			{
				star = 2;
			}
			else
			{
				star = 1;
			}
			
			UpdateBestScore(cur_level, GameSetting.levelplayScore);
			UpdateStar(cur_level, star);			
		}
		else
		{
			isGameClear = false;
			star = 0;
		}
		
		return isGameClear;
	}
	
	/// <summary>
	/// Run before a level round: sets cur_level and resets the timer, score, round dotcash, timeout
	/// and item-use flags.
	/// </summary>
	public static void LoadLevelInformation(int level)
	{
		cur_level = level;
		play_time = default_time;
		
		levelplayScore = 0;
		levelplayDotCash = 0;
		
		timeOut = false;
		
		isUsedBombItem = false;
		isUsedExtraItem = false;
		isUsedColorItem = false;
	}
	
	/// <summary>
	/// level is 1-based; a value outside 1..level_targets.Length throws IndexOutOfRangeException.
	/// </summary>
	public static int GetLevelTargetScore(int level)
	{
		return level_targets[level-1];
	}
	
	/// <summary>
	/// Thresholds for 1, 2 and 3 stars are target, target+50 and target+150; for level 10 (target
	/// 232) that is 232, 282 and 382.
	/// </summary>
	public static int[] GetLevelStarScore(int level)
	{
		int[] starScore = new int[3];
		
		starScore[0] = level_targets[level-1];
		starScore[1] = starScore[0] + 50;
		starScore[2] = starScore[1] + 100;
		
		return starScore;
		
	}
	
	/// <summary>
	/// Keeps the higher of old and new (a tie overwrites), adds the key if absent, then saves
	/// everything.
	/// </summary>
	public static void UpdateBestScore(int level, int score)
	{
		int old_score = 0;
		string key = LEVEL_SCORE+level.ToString();
		if(bestScores.TryGetValue(key, out old_score))
		{
			if(old_score <= score)
			{
				bestScores[key] = score;
			}
		}
		else
		{
			bestScores.Add(key, score);
		}
		
		SaveGameSetting();
	}
	
	/// <summary>
	/// Same keep-the-higher rule as UpdateBestScore, so replaying a level for fewer stars never
	/// lowers its rating.
	/// </summary>
	public static void UpdateStar(int level, int star)
	{
		int old_star = 0;
		string key = LEVEL_STAR+level.ToString();
		if(levelStars.TryGetValue(key, out old_star))
		{
			if(old_star <= star)
			{
				levelStars[key] = star;
			}
		}
		else
		{
			levelStars.Add(key, star);
		}
		
		SaveGameSetting();
	}
	
	/// <summary>
	/// Return codes shared by the three item methods: 0 means already used this round, 1 means none
	/// owned, 2 means used. Extra time adds 60 seconds to play_time and the new count is saved at
	/// once.
	/// </summary>
	public static int UseExtraTimeItem()
	{
		//already used extra item
		if(isUsedExtraItem)
		{
			return 0;
		}

		//can't buy extra time item
		if(extraTimeItemCount <= 0)
		{
			return 1;
		}
					
		isUsedExtraItem = true;
		extraTimeItemCount--;
		play_time += 60.0f;
		
		if(extraTimeItemCount <= 0)
			extraTimeItemCount = 0;
		
		SaveGameSetting();
			
		return 2;
	}
	
	/// <summary>
	/// Applies no board effect itself; it only uses up one bomb, marks the round and saves.
	/// </summary>
	public static int UseBombItem()
	{
		//already used bomb item
		if(isUsedBombItem)
		{
			return 0;
		}
		
		//can't buy bomb item
		if(bombItemCount <= 0)
		{
			return 1;
		}
				
		isUsedBombItem = true;
		bombItemCount--;
		
		if(bombItemCount <= 0)
			bombItemCount = 0;
		
		SaveGameSetting();
		
		return 2;
	}
	
	/// <summary>
	/// Same 0/1/2 codes and once-per-round rule as the other item methods.
	/// </summary>
	public static int UseColorItem()
	{
		//already used color item
		if(isUsedColorItem)
		{
			return 0;
		}
		
		//can't buy color item
		if(colorItemCount <= 0)
		{
			return 1;
		}
				
		isUsedColorItem = true;
		colorItemCount--;
		
		if(colorItemCount <= 0)
			colorItemCount = 0;
		
		SaveGameSetting();
		
		return 2;
	}
	/// <summary>
	/// Only the value 1 counts as purchased.
	/// </summary>
	internal static bool IsPurchasedIAB()
	{
		if(adRemoveItem == 1)
			return true;
			
		return false;
	}
	
	/// <summary>
	/// Nothing is written to a local log: the message goes to GoogleAnalytics as a screen view and
	/// is dropped when there is no instance.
	/// </summary>
	public static void DebugOut(string message)
	{
		if(GoogleAnalytics.instance != null)
		{
			GoogleAnalytics.instance.LogScreen(message);
		}
	}
	
	/// <summary>
	/// Advances the prompt stage: 0..14 jumps to 15 and 15..24 to 25; values of 25 or more, or
	/// below 0, stay as they are. It saves either way.
	/// </summary>
	public static void OnRate()
	{
		if(reviewLevel >= 0 && reviewLevel < 15)
		{
			reviewLevel = 15;
		}
		else if(reviewLevel >= 15 && reviewLevel < 25)
		{
			reviewLevel = 25;
		}
		
		SaveGameSetting();
	} 
	
	/// <summary>
	/// The prompt gap widens with each stage: every 5th level below 15, every 15th from 15 to 24,
	/// every 25th from 25 up. At stage 15, maxLevel 30 shows it and 20 does not; maxLevel 0 and a
	/// negative reviewLevel never show it.
	/// </summary>
	public static bool IsShowRateDialog(int maxLevel)
	{
		if(isRated == 1)
		{
			return false;
		}
		
		if(reviewLevel >= 0 && reviewLevel < 15)
		{
			if(maxLevel % 5 == 0 && maxLevel > 0)
			{					
				return true;
			}
		}
		else if(reviewLevel >= 15 && reviewLevel < 25)
		{
			if(maxLevel % 15 == 0 && maxLevel > 0)
			{
				return true;
			}
		}
		else if(reviewLevel >= 25)
		{
			if(maxLevel % 25 == 0 && maxLevel > 0)
			{					
				return true;
			}
		}
		
		return false;
	}
}
