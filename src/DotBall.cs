using UnityEngine;

public class DotBall : MonoBehaviour
{
	public enum BallColorType {red, blue, green, yellow, purple, orange, pink, sky};
	public enum BallType {general, bomb};

	// The cell: 0,0 is bottom left, x grows to the right and y upwards.
	public int xNumber;
	public int yNumber;
	public BallColorType colorType;
	public BallType ballType = BallType.general;
	public bool isSelected = false;
	public DotBallGroup group;

	// Puts the dot on its cell, one unit a cell, and shows its colour's sprite (the colour-blind set when chosen).
	public void UpdateElements()
	{
		transform.localPosition = new Vector3(xNumber, yNumber, 0);

		string path = "Images/Dots/";
		if (ballType == BallType.bomb)
		{
			path += "bomb";
		}
		else
		{
			path += colorType.ToString();
		}
		if (isSelected)
		{
			path += "_selected";
		}
		if (GameSetting.isBlendness == 1)
		{
			path += "_blind";
		}
		GetComponent<SpriteRenderer>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
	}
}
