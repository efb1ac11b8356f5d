/// <summary>
/// Scene story delegate that gathers stories whose StoryType is Duel.
/// </summary>
public class DuelStoryDelegate : BaseStoryDelegate<DuelStoryDelegate> 
{
    public DuelStoryDelegate()
    {
    }
}
