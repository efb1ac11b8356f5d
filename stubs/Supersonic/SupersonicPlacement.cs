// Stand-in for the Supersonic ads SDK's placement, handed over when a rewarded video completes.
public class SupersonicPlacement
{
    public SupersonicPlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string placementName { get; private set; }
    public string rewardName { get; private set; }
    public int rewardAmount { get; private set; }
}
