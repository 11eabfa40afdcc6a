/// <summary>
/// A MiniQuest whose CompleteWaterQuest runs the inherited completion: points, message, sound and
/// removal.
/// </summary>
public class WaterQuest : MiniQuest
{
	public void CompleteWaterQuest()
	{
		CompleteMiniQuest();
	}
}
