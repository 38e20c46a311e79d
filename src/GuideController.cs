using UnityEngine;

/// <summary>
/// A plain level run on PassGenerator, for the guide level (DataScene.SelectGuideLevel): won at
/// the map's end, lost when the hero dies.
/// </summary>
public class GuideController : GameController
{
	private static GuideController instance;

	public GuideController() : base()
	{
	}

	public static GuideController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GuideController();
			}
			return instance;
		}
	}

	public override void GameBuild()
	{
		PassGenerator.Instance.Build(curLevel);
		mapLength = PassGenerator.Instance.levelInfo.mapLength;

		GameObject end = ObjectPool.GetSpeObj("map_End");
		end.transform.position = new Vector3(0, 0.1f, mapLength);
	}

	public override void GameUpdate(float posZ)
	{
		if (isEnd)
		{
			return;
		}
		base.GameUpdate(posZ);
		if (posZ > mapLength)
		{
			Victory();
		}
	}

	public override void GameQuit()
	{
		PassGenerator.Instance.Stop();

		base.GameQuit();
	}
}
