/// <summary>
/// Scene story delegate that gathers stories whose StoryType is Default.
/// </summary>
public class DefaultStoryDelegate : BaseStoryDelegate<DefaultStoryDelegate> 
{
    public DefaultStoryDelegate()
    {
    }
}
