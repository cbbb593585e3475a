/*
 * Runs one session of a tap-to-clear dot game on a 10 by 10 grid, in either free play or timed
 * level play, and is reachable by other scripts through the static instance set in Awake. Start
 * launches InitializeGame, which fills the grid and calls GenerateBallGroup to flood-fill
 * same-colored orthogonal neighbours into groups of two or more; TutorialAction then either opens
 * the tutorial or sets the state to play. Each frame Update refreshes the HUD, routes pointer
 * input by GameSetting.gameState and, in level play, counts the timer down. Clearing a group or
 * using the bomb or color item runs a coroutine chain that removes balls, slides the rest down,
 * optionally right, closes empty columns and regroups. When no group is left or time runs out,
 * GameOverAction shows the result dialog, and the game state keeps input out while animations run.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GamePlayManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake so other scripts reach the running manager without a reference; if several
	/// managers wake, the last one wins.
	/// </summary>
	public	static	GamePlayManager		instance;

	/// <summary>
	/// Parent of every ball object; ResetBalls destroys all of its children, and both ball
	/// generators parent new balls here.
	/// </summary>
	public	Transform					parentOfElements;
	public  Text						scoreText;
	public	Text						dotCashText;
	public  Text						bestScoreText;
	public	Toggle						muteToggle;
	public	Text						levelText;
	public	Text						levelscoreText;
	public	Text						timeText;
	public	Text						levelBestScoreText;
	public	Text						levelTargetScoreText;

	public	Text						extraTimeCountText;
	public	Text						bombItemCountText;
	public	Text						colorItemCountText;
	public	Text						itemdescriptionText;

	public	GameWinPanel				gameWinDialog;
	public	TimeOutPanel				timeOutDialog;
	public	YouLostPanel				failDialog;
	public	PlayShopPanel				playShopPanel;
	public	OutOfCashDlg				buymoreDotCashPanel;

	public	Transform					timEffectStartPos;
	public	Transform					timeEffectEndPos;
	

	/// <summary>
	/// Group the player is dragging over; GenerateBallGroup resets it to null after every break.
	/// </summary>
	public	DotBallGroup				selectedBallGroup;
	/// <summary>
	/// Hint group chosen by UpdateHighlight after two idle seconds; null means no hint is showing.
	/// </summary>
	public	DotBallGroup				highlightBallGroup;

	[HideInInspector]
	public	List<DotBall>				dotballs = new List<DotBall>();
	/// <summary>
	/// Holds only groups of two or more balls and is rebuilt from scratch by GenerateBallGroup; an
	/// empty list is the no-moves signal that ends a game.
	/// </summary>
	public	List<DotBallGroup>			dotballGroup = new List<DotBallGroup>();
	/// <summary>
	/// Balls picked by the bomb or color item; replaced with a new group on each use and emptied by
	/// BreakBombBalls.
	/// </summary>
	public DotBallGroup					bombBallGroup = new DotBallGroup();
	/// <summary>
	/// Pending slide animations shared by MoveDownBalls, MoveRightBalls and FillMediumEmpty; each
	/// clears it on entry, so the three must run one after another, which the chained yields in the
	/// break coroutines ensure.
	/// </summary>
	public	List<DotBallMoveInfo>		moveInfoList = new List<DotBallMoveInfo>();

	[HideInInspector]
	public	bool						isTouchDown = false;
	[HideInInspector]
	public	bool						isUsingBombItem = false;
	[HideInInspector]
	public	bool						isUsingColorItem = false;

	[HideInInspector]
	public	float						searchingStart;

	public FreePlayOverDialog			freePlayOverDialog;
	public PauseDialog					pauseDialog;
	public RateUsDialog					rateDialog;
	public InternetFailDialog			internetFailDialog;
	public HowToPlayDialog				tutorialDialog;
	public FinalCompleteDialog			finalCompleteDialog;

	/// <summary>
	/// Empties the list first so FindBall stops returning these balls, then destroys every child of
	/// parentOfElements; Unity removes destroyed objects at the end of the frame, which is why
	/// InitializeGame yields once before building the new grid.
	/// </summary>
	public void ResetBalls()
	{
		dotballs.Clear();
		for (int i = parentOfElements.childCount - 1; i >= 0; --i)
		{
			Destroy(parentOfElements.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Returns null for coordinates outside 0 to 9 and for empty cells, e.g. FindBall(10, 3)
	/// returns null without scanning; the truth test on ball also skips entries whose objects were
	/// already destroyed.
	/// </summary>
	public DotBall FindBall(int x, int y)
	{
		if (x < 0 || y < 0 || x >= 10 || y >= 10)
		{
			return null;
		}
		
		foreach (DotBall ball in dotballs)
		{
			if (ball && ball.xNumber == x && ball.yNumber == y)
			{
				return ball;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Clears all grouping state, including selection and hint, and resets each ball's selection
	/// flag and visuals before a fresh grouping pass.
	/// </summary>
	public void ResetBallGroup()
	{
		selectedBallGroup = null;
		highlightBallGroup = null;
		dotballGroup.Clear();
		foreach (DotBall elem in dotballs)
		{
			elem.isSelected = false;
			elem.group = null;
			elem.UpdateElements();
		}
	}
	
	/// <summary>
	/// Each still ungrouped ball seeds a group that ExpandGroup grows; a group that stays at one
	/// ball is dropped and its seed's group set back to null, so a lone ball is never selectable.
	/// For example, a red ball at (0,0) with a red ball at (0,1) and no other red neighbours forms
	/// one group of two, while an isolated blue ball stays ungrouped.
	/// </summary>
	public void GenerateBallGroup()
	{
		DotBallGroup curGroup = null;
		ResetBallGroup();
		
		foreach (DotBall elem in dotballs)
		{
			if (elem != null && elem.group == null)
			{
				curGroup = new DotBallGroup();
				curGroup.colorType = elem.colorType;
				curGroup.ballList.Add(elem);
				elem.group = curGroup;
				ExpandGroup(curGroup, elem);
				if (curGroup.ballList.Count >= 2)
				{
					elem.group = curGroup;
					dotballGroup.Add(curGroup);
				}
				else
				{
					elem.group = null;
				}
			}
		}
	}
	
	/// <summary>
	/// Depth-first growth from currentBall: each orthogonal neighbour of the group's color that has
	/// no group yet joins and recurses. Setting ball.group before recursing is what stops a ball
	/// being added twice or the recursion looping.
	/// </summary>
	public void ExpandGroup(DotBallGroup curGroup, DotBall currentBall)
	{
		DotBall ball = null;
		int xNumber = currentBall.xNumber;
		int yNumber = currentBall.yNumber;
		int x = 0, y = 0;
		
		for (int dx = -1; dx <= 1; ++dx)
		{
			for (int dy = -1; dy <= 1; ++dy)
			{
				// Skips the centre (0,0) and the four diagonals, where |dx| equals |dy|, leaving
				// only up, down, left and right.
				if (Mathf.Abs(dx) == Mathf.Abs(dy))
				{
					continue;
				}
				
				
				x = xNumber + dx;
				y = yNumber + dy;
				ball = FindBall(x, y);
				if (ball && ball.group == null && ball.colorType == curGroup.colorType)
				{
					curGroup.ballList.Add(ball);
					ball.group = curGroup;
					ExpandGroup(curGroup, ball);
				}
			}
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Puts the game in the ready state so input is ignored until InitializeGame and TutorialAction
	/// move it on, syncs the mute toggle from the saved setting (0 means music on), hides result
	/// dialogs left visible in the scene, then starts building the board.
	/// </summary>
	void Start()
	{
		GameSetting.gameState = GameSetting.GameState.ready;
		if (itemdescriptionText != null)
		{
			itemdescriptionText.text = string.Empty;
		}
		if (GameSetting.muteMusic == 0)
		{
			muteToggle.isOn = false;
		}
		else
		{
			muteToggle.isOn = true;
		}
		if (freePlayOverDialog != null)
		{
			freePlayOverDialog.HideDialog();
		}
		if (gameWinDialog != null)
		{
			gameWinDialog.HideDialog();
		}
		if (failDialog != null)
		{
			failDialog.HideDialog();
		}
		if (timeOutDialog != null)
		{
			timeOutDialog.HideDialog();
		}
		StartCoroutine(InitializeGame());
		AdManager.Instance.ShowBannerAds(AdManager.BannerPosition.BOTTOM);
		if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
		{
			GameSetting.DebugOut("Enter to FreePlay Scene");
		}
		else 
		{
			GameSetting.DebugOut("Enter to LevelPlay Scene");
		}
	}

	/// <summary>
	/// Does nothing while paused, so neither input nor the level timer advance. Otherwise the HUD
	/// is refreshed for the current mode and input is routed by state: play handles drag-to-select,
	/// the hint and Escape, itemuse waits for the bomb or color target, and states such as
	/// waitforplay and gameover ignore the pointer.
	/// </summary>
	void Update()
	{
		if (GameSetting.isPaused)
			return;
        SoundManager.PlayMusic(0, true);
		if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
		{
			if (scoreText != null)
			{
				scoreText.text = "SCORE:"+GameSetting.freeplayScore.ToString();
			}
			if (bestScoreText != null)
			{
				bestScoreText.text = "HIGH SCORE:"+ GameSetting.GetFreePlayBestScore();
			}
			if (dotCashText != null)
			{
				dotCashText.text = "DOT CASH:" + GameSetting.dotCash.ToString();
			}
		}
		else if (GameSetting.playMode == GameSetting.PlayMode.levelplay)
		{
			levelscoreText.text = "SCORE : " + GameSetting.levelplayScore.ToString();
			levelText.text = "LEVEL : " + GameSetting.cur_level.ToString();
			levelBestScoreText.text = "HIGH SCORE : " +  GameSetting.GetBestScore(GameSetting.cur_level).ToString();
			levelTargetScoreText.text = "TARGET SCORE : " + GameSetting.GetLevelTargetScore(GameSetting.cur_level).ToString();
			extraTimeCountText.text = GameSetting.extraTimeItemCount.ToString();
			bombItemCountText.text = GameSetting.bombItemCount.ToString();
			colorItemCountText.text = GameSetting.colorItemCount.ToString();
		}
		
		if (GameSetting.gameState == GameSetting.GameState.play)
		{
			ProcessTouchEvent();
			UpdateHighlight();
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (!GameSetting.isPaused)
				{
					OnPause();
				}
			}
		}
		else if (GameSetting.gameState == GameSetting.GameState.itemuse)
		{
			ProcessSelectBallForItemUse();
		}

		if (GameSetting.playMode == GameSetting.PlayMode.levelplay)
		{
			if (GameSetting.gameState == GameSetting.GameState.play || GameSetting.gameState == GameSetting.GameState.itemuse)
			{
				// The timer runs only in play and itemuse, so it stops during break animations,
				// dialogs and after game over. At zero, reaching the target score sets timeOut
				// false and falling short sets it true; GameOverAction switches the state to
				// gameover at once, so this block fires only once.
				GameSetting.play_time -= Time.deltaTime;

				if (GameSetting.play_time <= 0)
				{
					timeText.text = "TIME : "+ string.Format("{0:#00}", 0);
					Debug.Log(timeText.text);
					if (GameSetting.levelplayScore >= GameSetting.GetLevelTargetScore(GameSetting.cur_level))
					{
						if (GameSetting.gameState != GameSetting.GameState.gameover)
						{
                            GameSetting.timeOut = false;
                            StartCoroutine(GameOverAction());
						}
					}
					else
					{
						if (GameSetting.gameState != GameSetting.GameState.gameover)
						{
                            GameSetting.timeOut = true;
							StartCoroutine(GameOverAction());
						}
					}

				}
			}
			// Clamps negative time to 0 and rounds to two digits, e.g. 7.4 shows "TIME : 07" and
			// 59.6 shows "TIME : 60".
			timeText.text = "TIME : "+ string.Format("{0:00}",Mathf.Max(0, GameSetting.play_time));
		}
	}

	/// <summary>
	/// Shows a hint only when nothing is selected, more than two seconds have passed since a
	/// selection was last seen, at least one group exists and no hint is already shown. Any
	/// selection restarts the two-second clock and turns the hint off.
	/// </summary>
	public void UpdateHighlight()
	{
		if (GameSetting.gameState == GameSetting.GameState.play)
		{
			if (selectedBallGroup == null)
			{
				if ((Time.time - searchingStart > 2) && dotballGroup.Count > 0 && highlightBallGroup == null)
				{
					// The modulo folds the range back into a valid index, e.g. with 3 groups
					// Random.Range returns 0 to 299 and % 3 gives 0, 1 or 2.
					int index = Random.Range(0, dotballGroup.Count * 100) % dotballGroup.Count;
					try
					{
						highlightBallGroup = dotballGroup[index];
						highlightBallGroup.FireHighLight(true);
					}
					catch (System.Exception)
					{
						highlightBallGroup = null;
					}
				}
			}
			else
			{
				searchingStart = Time.time;
				if (highlightBallGroup != null)
				{
					highlightBallGroup.FireHighLight(false);
				}
				highlightBallGroup = null;
			}
		}
	}
	
	/// <summary>
	/// Raycasts under the pointer on press and on every frame of a drag; moving onto a ball of a
	/// different group moves the selection there, while single balls, whose group is null, leave
	/// the current selection unchanged.
	/// </summary>
	void ProcessTouchEvent()
	{
		Vector3 input_pos = Input.mousePosition;
		Ray ray;
		RaycastHit2D hit;
		if (Input.GetMouseButtonDown(0) || isTouchDown)
		{
			ray = Camera.main.ScreenPointToRay( input_pos );
			// A zero direction makes this a point test that returns the collider under the pointer
			// on the BallLayer layer only.
			hit = Physics2D.Raycast(ray.origin, Vector2.zero, Mathf.Infinity, 1<<LayerMask.NameToLayer("BallLayer"));
			
			if (hit.collider!= null && hit.collider.tag == "ball")
			{
				isTouchDown = true;
				DotBall temp_ball = hit.collider.gameObject.GetComponent<DotBall>();
				if (temp_ball.group != null && temp_ball.group != selectedBallGroup)
				{
					if (selectedBallGroup != null)
					{
						selectedBallGroup.FireSelectBall(false);
					}
					selectedBallGroup = temp_ball.group;
					selectedBallGroup.FireSelectBall(true);
				}
			}
		}
		
		// Release breaks whatever group was last selected, even if the pointer has since left the
		// balls; with no selection a release does nothing.
		if(Input.GetMouseButtonUp(0))
		{
			isTouchDown = false;
			if (selectedBallGroup != null)
			{
               	SoundManager.PlaySound(1);
				StartCoroutine(BreakBalls(selectedBallGroup));
			}
		}
	}

	/// <summary>
	/// On a click over a ball, hands it to the bomb or color coroutine according to the active item
	/// flag; switching to waitforplay at once stops further clicks and the timer until that
	/// coroutine sets play again.
	/// </summary>
	public void ProcessSelectBallForItemUse()
	{
		Vector3 input_pos = Input.mousePosition;
		Ray ray;
		RaycastHit2D hit;
		if (Input.GetMouseButtonDown(0))
		{
			ray = Camera.main.ScreenPointToRay( input_pos );
			hit = Physics2D.Raycast(ray.origin, Vector2.zero, Mathf.Infinity, 1<<LayerMask.NameToLayer("BallLayer"));
			
			if (hit.collider!= null && hit.collider.tag == "ball")
			{
                DotBall temp_ball = hit.collider.gameObject.GetComponent<DotBall>();
				if (isUsingBombItem && temp_ball != null)
				{
					GameSetting.gameState = GameSetting.GameState.waitforplay;
					StartCoroutine(FireBomb(temp_ball));
				}
				else if (isUsingColorItem && temp_ball != null)
				{
					GameSetting.gameState = GameSetting.GameState.waitforplay;
					StartCoroutine(RemoveOneColor(temp_ball));
				}
			}
		}
	}

	/// <summary>
	/// Regroups first so membership is current, marks the tapped ball as a bomb, then collects the
	/// ball, its eight neighbours and every whole group a neighbour belongs to; since groups are
	/// orthogonally connected, the tapped ball's own group always has a member among them and is
	/// pulled in too. After a three-second warning the collection breaks for 12 points per ball,
	/// e.g. 20 collected balls add 240.
	/// </summary>
	IEnumerator FireBomb(DotBall ball)
	{
        if (itemdescriptionText != null)
        {
            itemdescriptionText.text = "Will break in 3 seconds";
        }
        GenerateBallGroup();
		ball.ballType = DotBall.BallType.bomb;
		ball.UpdateElements();
		bombBallGroup = new DotBallGroup();
		bombBallGroup.AddBall(ball);
		for (int dx = -1; dx <= 1; ++dx)
		{
			for (int dy = -1; dy <= 1; ++dy)
			{
				if (dx == 0 && dy == 0)
				{
					continue;
				}
				
				DotBall temp_ball = FindBall(ball.xNumber + dx, ball.yNumber + dy);
				if (temp_ball == null)
				{
					continue;
				}
				bombBallGroup.AddBall(temp_ball);
				
				foreach (DotBallGroup ballGroup in dotballGroup)
				{
					if (ballGroup.IsContainBall(temp_ball))
					{
						foreach (DotBall elem in ballGroup.ballList)
						{
							bombBallGroup.AddBall(elem);
						}
					}
				}
			}
		}
		// Counted before breaking because BreakBombBalls clears the group's ball list.
		int get_score = bombBallGroup.ballList.Count * 12;
		bombBallGroup.FireHighLight(true);
		yield return new WaitForSeconds(3.0f);
		yield return StartCoroutine(BreakBombBalls(bombBallGroup));
		GameSetting.levelplayScore += get_score;
		GameSetting.gameState = GameSetting.GameState.play;
		// Ends the game when no group is left; GameOverAction sets gameover right away, replacing
		// the play state set just above.
		if (dotballGroup.Count <= 0)
		{
			GameSetting.timeOut = false;
			StartCoroutine(GameOverAction());
		}
        itemdescriptionText.text = string.Empty;
		isUsingBombItem = false;
		yield return null;
	}

	/// <summary>
	/// Collects every ball of the tapped ball's color and removes the selected look that
	/// OnUseColorItem put on all other balls, then after one second breaks them for 15 points each,
	/// e.g. 12 red balls add 180 to the level score.
	/// </summary>
	IEnumerator RemoveOneColor(DotBall ball)
	{
        if (itemdescriptionText != null)
        {
            itemdescriptionText.text = "Will break in 1 seconds";
        }
        bombBallGroup = new DotBallGroup();

		foreach (DotBall elem in dotballs)
		{
			if (elem.colorType == ball.colorType)
			{
				bombBallGroup.AddBall(elem);
			}
			else 
			{
				elem.isSelected = false;
				elem.UpdateElements();
			}
		}
		int get_score = bombBallGroup.ballList.Count * 15;
		bombBallGroup.FireHighLight(true);
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(BreakBombBalls(bombBallGroup));
		GameSetting.levelplayScore += get_score;
		GameSetting.gameState = GameSetting.GameState.play;
		if (dotballGroup.Count <= 0)
		{
			GameSetting.timeOut = false;
			StartCoroutine(GameOverAction());
		}
        itemdescriptionText.text = string.Empty;
		isUsingColorItem = false;
		yield return null;
	}

	/// <summary>
	/// Removes the given balls without scoring, since the item coroutines add their own points,
	/// then settles the board like BreakBalls. Positions are saved before Destroy so each effect
	/// appears where its ball was; gameState is left at waitforplay for the caller to change.
	/// </summary>
	IEnumerator BreakBombBalls(DotBallGroup ballGroup)
	{
		GameSetting.gameState = GameSetting.GameState.waitforplay;
		List<Vector3>	posList = new List<Vector3>();

		foreach (DotBall temp_ball in ballGroup.ballList)
		{
			posList.Add(temp_ball.transform.position);
			dotballs.Remove(temp_ball);
			Destroy(temp_ball.gameObject);
		}
		ballGroup.ballList.Clear();
		dotballGroup.Remove(ballGroup);

		foreach (Vector3 value in posList)
		{
			GameObject effectObj = (GameObject) Instantiate(Resources.Load("Prefabs/Effect/"+ ballGroup.colorType.ToString() +"_destroy"), Vector3.zero, Quaternion.identity);
			effectObj.transform.position = value;
		}

		// Balls fall first, then slide sideways when side gravity is on, then empty columns close
		// up, and only then are groups rebuilt from the final layout.
		yield return StartCoroutine(MoveDownBalls());
		if (GameSetting.isSideGravity == 1)
		{
			yield return StartCoroutine(MoveRightBalls());
		}
		yield return StartCoroutine(FillMediumEmpty());

		GenerateBallGroup();
		selectedBallGroup = null;
		highlightBallGroup = null;
	}

	/// <summary>
	/// Scores the group by its size through GameSetting.GetScore before the list is emptied, and in
	/// free play also calls GetFreePlayDotCash(1). After the board settles and is regrouped, an
	/// empty group list ends the game with timeOut false; otherwise play resumes.
	/// </summary>
	IEnumerator BreakBalls(DotBallGroup ballGroup)
	{
		GameSetting.gameState = GameSetting.GameState.waitforplay;
		if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
		{
			GameSetting.freeplayScore += GameSetting.GetScore(ballGroup.ballList.Count);
			GameSetting.GetFreePlayDotCash(1);
		}
		else if (GameSetting.playMode == GameSetting.PlayMode.levelplay)
		{
			GameSetting.levelplayScore += GameSetting.GetScore(ballGroup.ballList.Count);
		}
		List<Vector3>	posList = new List<Vector3>();

		foreach (DotBall temp_ball in ballGroup.ballList)
		{
			posList.Add(temp_ball.transform.position);
			dotballs.Remove(temp_ball);
			Destroy(temp_ball.gameObject);
		}
		ballGroup.ballList.Clear();
		dotballGroup.Remove(ballGroup);

		foreach (Vector3 value in posList)
		{
			GameObject effectObj = (GameObject) Instantiate(Resources.Load("Prefabs/Effect/"+ ballGroup.colorType.ToString() +"_destroy"), Vector3.zero, Quaternion.identity);
			effectObj.transform.position = value;
		}

		yield return StartCoroutine(MoveDownBalls());
		if (GameSetting.isSideGravity == 1)
		{
			yield return StartCoroutine(MoveRightBalls());
		}
		yield return StartCoroutine(FillMediumEmpty());

		GenerateBallGroup();
		if (dotballGroup.Count <= 0 && GameSetting.gameState != GameSetting.GameState.gameover)
		{
			GameSetting.timeOut = false;
			StartCoroutine(GameOverAction());
		}
		else 
		{
			GameSetting.gameState = GameSetting.GameState.play;
		}
		selectedBallGroup = null;
	}

	/// <summary>
	/// For each row, scans from x = 9 down to 0: the first empty cell becomes the target, each
	/// later ball is told to move by the gap and the target steps one cell left, so the row packs
	/// against x = 9. For example, with x9 empty, x8 a ball, x7 empty and x6 a ball, the ball at 8
	/// moves 1 and the ball at 6 moves 2, ending at 9 and 8.
	/// </summary>
	IEnumerator MoveRightBalls()
	{
		DotBall ballTemp = null;
		int first_empty_x = 10;
		int first_start_x = 10;
		bool isEmpty = false;
		moveInfoList.Clear();
		for (int j = 0; j < 10; ++j)
		{
			// 100 is only a placeholder; a move is recorded only after an empty cell has set
			// first_empty_x.
			first_empty_x = 100;
			first_start_x = 100;
			isEmpty =false;
			for (int i = 10 - 1; i >= 0; --i)
			{
				ballTemp = FindBall(i, j);
				if ((ballTemp == null) && !isEmpty)
				{
					first_empty_x = i;
					isEmpty = true;
				}
				else if ((ballTemp != null) && isEmpty)
				{
					first_start_x = i;
					DotBallMoveInfo moveInfo = new DotBallMoveInfo(ballTemp, (first_empty_x - first_start_x), 0);
					moveInfoList.Add(moveInfo);
					
					first_empty_x--;
				}
			}
		}
		yield return null;
		
		// Steps every pending move each frame until all report finished; walking the list
		// backwards lets finished entries be removed without skipping the next one.
		while (moveInfoList.Count > 0)
		{
			for (int i = moveInfoList.Count - 1; i >= 0; --i)
			{
				DotBallMoveInfo moveInfo = moveInfoList[i];
				if (moveInfo.IsMoveFinish())
				{
					moveInfoList.Remove(moveInfo);
					continue;
				}
				moveInfo.DoMove(3f, true);
			}
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Packs each column toward y = 0 the same way, e.g. balls at y0, y3 and y4 with y1 and y2
	/// empty move by 0, 2 and 2 and end at rows 0, 1 and 2.
	/// </summary>
	IEnumerator MoveDownBalls()
	{
		DotBall ballTemp = null;
		int first_empty_y = 10;
		int first_start_y = 10;
		bool isEmpty = false;
		moveInfoList.Clear();
		
		for (int i = 0; i < 10; ++i)
		{
			first_empty_y = 100;
			first_start_y = 100;
			isEmpty =false;
			for (int j = 0; j < 10; ++j)
			{
				ballTemp = FindBall(i, j);
				if ((ballTemp == null) && !isEmpty)
				{
					first_empty_y = j;
					isEmpty = true;
				}
				else if ((ballTemp != null) && isEmpty)
				{
					first_start_y = j;
					DotBallMoveInfo moveInfo = new DotBallMoveInfo(ballTemp, 0, (first_start_y - first_empty_y));
					moveInfoList.Add(moveInfo);
					
					first_empty_y++;
				}
			}
		}
		yield return null;
		
		while (moveInfoList.Count > 0)
		{
			for (int i = moveInfoList.Count - 1; i >= 0; --i)
			{
				DotBallMoveInfo moveInfo = moveInfoList[i];
				if (moveInfo.IsMoveFinish())
				{
					moveInfoList.Remove(moveInfo);
					continue;
				}
				moveInfo.DoMove(3f, false);
			}
			yield return null;
		}
		
		yield return null;
	}

	/// <summary>
	/// Closes fully empty columns: scanning from x = 9 leftward, the first empty column becomes the
	/// target, each later non-empty column is moved whole to it and the target steps one left.
	/// Later empty columns are skipped, so several gaps close in one pass, e.g. with column 9
	/// filled, 8 and 7 empty and 6 filled, column 6 moves 2 to x = 8.
	/// </summary>
	IEnumerator FillMediumEmpty()
	{
		moveInfoList.Clear();
		yield return null;
		bool haveBall = false;
		DotBall ballTemp = null;
		int start_empty_x = 10;
		int start_move_x = 10;
		bool isEmpty = false;
		for (int i = 10 - 1; i >= 0; --i)
		{
			haveBall = false;
			for (int j = 0; j < 10; ++j)
			{
				ballTemp = FindBall(i, j);
				if (ballTemp != null)
				{
					haveBall = true;
					break;
				}
			}
			
			// start_empty_x equal to 10 means no empty column has been found yet; filled columns
			// seen before that point stay where they are.
			if (!haveBall && start_empty_x == 10)
			{
				if (!isEmpty)
				{
					start_empty_x = i;
					isEmpty = true;
				}
				else
				{
					start_empty_x--;
				}
			}
			else if (haveBall && start_empty_x != 10)
			{
				start_move_x = i;
				
				for (int j = 0; j < 10; ++j)
				{
					ballTemp = FindBall(i, j);
					if (ballTemp != null)
					{
						DotBallMoveInfo moveInfo = new DotBallMoveInfo(ballTemp,
						                                               (start_empty_x - start_move_x), 0);
						moveInfoList.Add(moveInfo);
					}
				}
				
				start_empty_x--;
			}
		}
		
		yield return null;
		while (moveInfoList.Count > 0)
		{
			for (int i = moveInfoList.Count - 1; i >= 0; --i)
			{
				DotBallMoveInfo moveInfo = moveInfoList[i];
				if (moveInfo.IsMoveFinish())
				{
					moveInfoList.Remove(moveInfo);
					continue;
				}
				moveInfo.DoMove(3f, true);
			}
			yield return null;
		}
		
		yield return null;	
	}

	/// <summary>
	/// Clears per-game item flags, destroys the old board and waits one frame for those objects to
	/// go, then fills all 100 cells for the current mode and groups them before the tutorial step.
	/// Free play also zeroes its score and cash; level play loads the level data first.
	/// </summary>
	IEnumerator InitializeGame()
	{
		isTouchDown = false;
		isUsingBombItem = false;
		isUsingColorItem = false;
		GameSetting.isUsedBombItem = false;
		GameSetting.isUsedColorItem = false;
		GameSetting.isUsedExtraItem = false;
        GameSetting.isUsedOverTime = false;
        ResetBalls();
		yield return null;
		if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
		{
			GameSetting.freeplayDotCash = 0;
			GameSetting.freeplayScore = 0;
			GenerateFreePlayLevel();
		}
		else if (GameSetting.playMode == GameSetting.PlayMode.levelplay)
		{
			GameSetting.LoadLevelInformation(GameSetting.cur_level);
			GenerateLevelPlayLevel();
		}
		
		yield return null;
		GenerateBallGroup();
		StartCoroutine(TutorialAction());
		yield return null;
	}

	/// <summary>
	/// Leaves the state at tutorial while the how-to-play dialog is open on a first visit to the
	/// mode; otherwise play starts at once.
	/// </summary>
	IEnumerator TutorialAction()
	{
		GameSetting.gameState = GameSetting.GameState.tutorial;
		if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
		{
			if (GameSetting.isFirstFreePlay == 1)
			{
				tutorialDialog.OpenDialog();
			}
			else 
			{
				GameSetting.gameState = GameSetting.GameState.play;
			}
		}
		else 
		{
			if (GameSetting.isFirstLevelPlay == 1)
			{
				tutorialDialog.OpenDialog();
			}
			else 
			{
				GameSetting.gameState = GameSetting.GameState.play;
			}
		}
		yield return null;
	}

    IEnumerator GamePlayAction()
    {
        GameSetting.gameState = GameSetting.GameState.play;

        yield return null;
    }

    /// <summary>
    /// Sets gameover before its first yield, so StartCoroutine changes the state at once and blocks
    /// further input and timer checks; the half-second wait uses scaled time and so stalls while
    /// paused. Free play submits the score when logged in and online, updates achievements and
    /// shows the summary; level play asks GameSetting.LevelPlayOver for the result and stars.
    /// </summary>
    public IEnumerator GameOverAction()
    {
        GameSetting.gameState = GameSetting.GameState.gameover;
        yield return new WaitForSeconds(0.5f);
        

        if (GameSetting.playMode == GameSetting.PlayMode.freeplay)
        {
            bool isUpdate = GameSetting.FreePlayOver();
            AdManager.Instance.ShowFullScreenAds();

            if (GameSocialManager.Instance.IsLoggedIn() && NetworkChecker.isInternetConnected)
            {
                GameSocialManager.Instance.SubmitScore(GameSocialManager.LeaderboardType.freeplay, GameSetting.freeplayScore);
            }

            GameSocialManager.Instance.UpdateAchievementFreePlay(GameSetting.freeplayScore);
            freePlayOverDialog.ShowDialog(GameSetting.freeplayScore, GameSetting.freeplayDotCash, GameSetting.GetFreePlayBestScore(), isUpdate);
        }
        else if (GameSetting.playMode == GameSetting.PlayMode.levelplay)
        {
            int star = 0;

            bool isWin = GameSetting.LevelPlayOver(out star);
            AdManager.Instance.ShowFullScreenAds();

            if (isWin)
            {
                // Clearing the last level records it as max_level and shows the final dialog; any
                // other win unlocks the next level only when the current level is the highest
                // reached, so replaying an earlier level unlocks nothing.
                if (GameSetting.cur_level == GameSetting.MAX_LEVEL_COUNT)
                {
                    GameSetting.max_level = GameSetting.MAX_LEVEL_COUNT;
                    GameSetting.SaveGameSetting();
                    GameSocialManager.Instance.UpdateAchievmentLevelPlay();
                    finalCompleteDialog.OpenDialog();
                }
                else
                {
                        
                    if (GameSetting.cur_level >= GameSetting.max_level)
                    {
                        GameSetting.max_level = GameSetting.max_level + 1;
                        GameSetting.SaveGameSetting();
                        GameSocialManager.Instance.UpdateAchievmentLevelPlay();
                    }
                    gameWinDialog.ShowDialog(GameSetting.levelplayScore, GameSetting.GetBestScore(GameSetting.cur_level), star);
                }
                int temp_star = 0;
                int level_play_score = 0;

                // Leaderboard total over all levels: 100 for one star plus 30 per extra star, e.g.
                // levels with 1, 3 and 0 stars give 100 + 160 + 0 = 260.
                for (int i = 1; i <= GameSetting.MAX_LEVEL_COUNT; ++i)
                {
                    temp_star = GameSetting.GetStar(i);
                    if (temp_star >= 1)
                    {
                        level_play_score += ((temp_star - 1) * 30 + 100);
                    }
                }

                if (GameSocialManager.Instance.IsLoggedIn() && NetworkChecker.isInternetConnected)
                {
                    GameSocialManager.Instance.SubmitScore(GameSocialManager.LeaderboardType.level, level_play_score);
                }

                if (GameSetting.IsShowRateDialog(GameSetting.max_level))
                {
                    rateDialog.OpenDialog();
                }
            }
            else
            {
                // A loss with timeOut set means time ran out below target; with it clear, the
                // board ran out of groups first.
                if (GameSetting.timeOut)
                {
                    timeOutDialog.OpenDialog();
                }
                else
                {
                    failDialog.ShowDialog(GameSetting.levelplayScore, GameSetting.GetLevelTargetScore(GameSetting.cur_level));
                }
            }
        }

        yield return null;
    }

	/// <summary>
	/// Fills the grid column by column, one ball per cell, so dotballs starts with 100 entries
	/// ordered by x and then y.
	/// </summary>
	public void GenerateFreePlayLevel()
	{
		DotBall curBall = null;

            for (int i = 0; i < 10; ++i)
            {
                for (int j = 0; j < 10; ++j)
                {
                    curBall = GenerateFreePlayBall(i, j, parentOfElements);
                    dotballs.Add(curBall);
                }
            }
	}
	
	public void GenerateLevelPlayLevel()
	{
		DotBall curBall = null;
		for (int i = 0; i < 10; ++i)
		{
			for (int j = 0; j < 10; ++j)
			{
				curBall = GenerateLevelPlayBall(i, j, parentOfElements);
				dotballs.Add(curBall);
			}
		}
	}

	/// <summary>
	/// Loads the ball prefab under parentObj with a reset local transform and gives it a grid cell
	/// and a random color among the first freePlayColors color values; freePlayColors must be at
	/// least 1, as the modulo would otherwise divide by zero.
	/// </summary>
	public DotBall GenerateFreePlayBall(int x, int y, Transform parentObj)
	{
		DotBall curBall = null;
		
		GameObject curObj = (GameObject)Instantiate(Resources.Load("Prefabs/Ball"), Vector2.zero, Quaternion.identity);
		curObj.transform.parent = parentObj;
		curObj.transform.localPosition = Vector2.zero;
		curObj.transform.localScale = Vector2.one;
		curObj.transform.localRotation = Quaternion.identity;
		
		if (curObj)
		{
			curBall = curObj.GetComponent<DotBall>();
			// With 4 colors Random.Range gives 0 to 399 and % 4 maps it evenly to 0 to 3, the
			// index cast to a color.
			int random_color_number = Random.Range(0, GameSetting.freePlayColors * 100) % GameSetting.freePlayColors;
			curBall.colorType = (DotBall.BallColorType)random_color_number;
			curBall.ballType = DotBall.BallType.general;
			curBall.xNumber = x;
			curBall.yNumber = y;
			curBall.UpdateElements();
		}
		return  curBall;
	}
	
	public DotBall GenerateLevelPlayBall(int x, int y, Transform parentObj)
	{
		DotBall curBall = null;
	
		GameObject curObj = (GameObject)Instantiate(Resources.Load("Prefabs/Ball"), Vector2.zero, Quaternion.identity);
		curObj.transform.parent = parentObj;
		curObj.transform.localPosition = Vector2.zero;
		curObj.transform.localScale = Vector2.one;
		curObj.transform.localRotation = Quaternion.identity;

		if (curObj)
        {
			curBall = curObj.GetComponent<DotBall>();
			// Level play always draws from 8 colors: 0 to 799 modulo 8 gives 0 to 7.
			int random_color_number = Random.Range(0, 800) % 8;
			curBall.colorType = (DotBall.BallColorType)random_color_number;
			curBall.ballType = DotBall.BallType.general;
			curBall.xNumber = x;
			curBall.yNumber = y;
			curBall.UpdateElements();
		}
		return  curBall;
	}

	/// <summary>
	/// Freezes scaled time as well as setting isPaused, which stops Update, the level timer and
	/// every WaitForSeconds in the coroutines.
	/// </summary>
	public void OnPause()
	{
		GameSetting.isPaused = true;
		Time.timeScale = 0.0f;
		SoundManager.PlaySound(0);
		pauseDialog.OnPaused();
	}
	

	/// <summary>
	/// Reads the toggle's current state rather than the argument, stores 1 for muted and 0 for
	/// sound on, and saves the setting.
	/// </summary>
	public void OnMuteMusic(bool isOn)
	{
		SoundManager.PlaySound(0);
		if (!muteToggle.isOn)
		{
			GameSetting.muteMusic = 0;
			SoundManager.MuteMusic(false);
		}
		else 
		{
			GameSetting.muteMusic = 1;
			SoundManager.MuteMusic(true);
		}
		GameSetting.SaveGameSetting();
	}

	/// <summary>
	/// Refused with a message once isUsedExtraItem is set; with no items left it opens the time
	/// shop in waitforplay, otherwise it enters itemuse and plays the effect.
	/// </summary>
	public void OnUseExtraTimeItem()
	{
		SoundManager.PlaySound(0);
		if (GameSetting.isUsedExtraItem)
        {
            if (itemdescriptionText != null)
            {
                itemdescriptionText.text = "You can use it only one time";
            }
            return;
		}

		if (GameSetting.extraTimeItemCount <= 0)
		{
			GameSetting.gameState = GameSetting.GameState.waitforplay;
			playShopPanel.OpenDialog(PlayShopPanel.PanelType.timeShop);
		}
		else 
		{
			GameSetting.gameState = GameSetting.GameState.itemuse;
			StartCoroutine(UseItemEffect());
		}
	}

	/// <summary>
	/// Keeps the state at itemuse while the effect flies from timEffectStartPos to timeEffectEndPos
	/// for one second, and the level timer keeps running meanwhile. The message clears two seconds
	/// after play resumes.
	/// </summary>
	IEnumerator UseItemEffect()
	{
		GameSetting.UseExtraTimeItem();

        if (itemdescriptionText != null)
        {
            itemdescriptionText.text = "You got extra 60 seconds";
        }

        GameObject effectObject = Instantiate(Resources.Load("Prefabs/Effect/GetTimeEffectPrefab"), Vector3.zero, Quaternion.identity) as GameObject;
		effectObject.transform.localScale = Vector3.one;
		effectObject.transform.localRotation = Quaternion.identity;
		effectObject.transform.position = timEffectStartPos.position;
		iTween.MoveTo(effectObject, timeEffectEndPos.transform.position, 1.0f);
		yield return new WaitForSeconds(1.0f);
		GameSetting.gameState = GameSetting.GameState.play;
		yield return new WaitForSeconds(2.0f);
        if (itemdescriptionText != null)
        {
            itemdescriptionText.text = string.Empty;
        }
		yield return null;
	}


	/// <summary>
	/// Ignored unless the game is in play with no item active, and refused with a message once
	/// isUsedBombItem is set. Otherwise it either opens the bomb shop or spends a bomb, switches to
	/// itemuse and hides the hint, which UpdateHighlight does not bring back outside play.
	/// </summary>
	public void OnUseBombItem()
	{
        if (isUsingColorItem || isUsingBombItem || GameSetting.gameState != GameSetting.GameState.play)
        {
            return;
        }
		SoundManager.PlaySound(0);
		if (GameSetting.isUsedBombItem)
        {
            if (itemdescriptionText != null)
            {
                itemdescriptionText.text = "You can use it only one time";
            }
            return;
		}


		if (GameSetting.bombItemCount <= 0)
		{
			GameSetting.gameState = GameSetting.GameState.waitforplay;
			playShopPanel.OpenDialog(PlayShopPanel.PanelType.bombShop);
		}
		else
		{
			GameSetting.gameState = GameSetting.GameState.itemuse;
			GameSetting.UseBombItem();
			isUsingBombItem = true;
			if (highlightBallGroup != null)
			{
				highlightBallGroup.FireHighLight(false);
			}
            if (itemdescriptionText != null)
            {
                itemdescriptionText.text = "Choose One Dot and break it";
            }
		}


	}

	/// <summary>
	/// Same guards and flow as the bomb item, then marks every ball selected while a color is
	/// chosen; RemoveOneColor later clears the mark on the colors not picked.
	/// </summary>
	public void OnUseColorItem()
	{
        if (isUsingColorItem || isUsingBombItem || GameSetting.gameState != GameSetting.GameState.play)
        {
            return;
        }
		SoundManager.PlaySound(0);
		if (GameSetting.isUsedColorItem)
        {
            if (itemdescriptionText != null)
            {
                itemdescriptionText.text = "You can use it only one time";
            }
            return;
		}

		if (GameSetting.colorItemCount <= 0)
		{
			GameSetting.gameState = GameSetting.GameState.waitforplay;
			playShopPanel.OpenDialog(PlayShopPanel.PanelType.colorShop);
		}
		else 
		{
			GameSetting.gameState = GameSetting.GameState.itemuse;
			GameSetting.UseColorItem();
			isUsingColorItem = true;
			if (highlightBallGroup != null)
			{
				highlightBallGroup.FireHighLight(false);
			}

            if (itemdescriptionText != null)
            {
                itemdescriptionText.text = "Choose One Color";
            }

			foreach(DotBall ball in dotballs)
			{
				ball.isSelected = true;
				ball.UpdateElements();
			}
		}
	}


}
