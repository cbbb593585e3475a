/*
 * Holds a group's dots without duplicates and acts on them together: selecting sets each dot's
 * flag and redraws its sprite, and highlighting sets each dot's isHighlight animator flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class DotBallGroup
{
	public DotBall.BallColorType colorType;
	public List<DotBall> ballList = new List<DotBall>();

	public void AddBall(DotBall ball)
	{
		if (!ballList.Contains(ball))
		{
			ballList.Add(ball);
		}
	}

	public bool IsContainBall(DotBall ball)
	{
		return ballList.Contains(ball);
	}

	public void FireSelectBall(bool isSelect)
	{
		foreach (DotBall ball in ballList)
		{
			ball.isSelected = isSelect;
			ball.UpdateElements();
		}
	}

	public void FireHighLight(bool isHighlight)
	{
		foreach (DotBall ball in ballList)
		{
			// A dot that has been destroyed but is still listed tests false here and is skipped.
			if (ball)
			{
				ball.GetComponent<Animator>().SetBool("isHighlight", isHighlight);
			}
		}
	}
}
