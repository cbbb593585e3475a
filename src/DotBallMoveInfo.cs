using UnityEngine;

public class DotBallMoveInfo
{
	public DotBall ball;
	public Vector3 target;

	// Moves the dot dx cells to the right and dy cells down; its cell takes the target at once.
	public DotBallMoveInfo(DotBall ball, int dx, int dy)
	{
		this.ball = ball;
		ball.xNumber += dx;
		ball.yNumber -= dy;
		target = new Vector3(ball.xNumber, ball.yNumber, ball.transform.localPosition.z);
	}

	public void DoMove(float speed, bool horizontal)
	{
		Vector3 pos = ball.transform.localPosition;
		if (horizontal)
		{
			pos.x = Mathf.MoveTowards(pos.x, target.x, speed * Time.deltaTime);
		}
		else
		{
			pos.y = Mathf.MoveTowards(pos.y, target.y, speed * Time.deltaTime);
		}
		ball.transform.localPosition = pos;
	}

	public bool IsMoveFinish()
	{
		if (!ball)
		{
			return true;
		}
		Vector3 pos = ball.transform.localPosition;
		return pos.x == target.x && pos.y == target.y;
	}
}
