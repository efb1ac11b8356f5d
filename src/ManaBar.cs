/// <summary>
/// Shows the bar only while the current event chapter is of Golf type, and then sets it up for the
/// mana resource. With no chapter or any other type, the object is deactivated.
/// </summary>
public class ManaBar : ResourceBar {

    //~ MonoBehaviour ---------------------------------------------------------
    void Start() {
        var currentChapter = BanditsSingleton<EventDataManager>.Instance.CurrentChapter;

        if (currentChapter == null) {
            this.gameObject.SetActive(false);
        } else if (currentChapter.Type == EventDataManager.ChapterType.Golf) {
            this.gameObject.SetActive(true);
            Setup(BanditsSingleton<ResourceDataManager>.Instance.ManaID);
        } else {
            this.gameObject.SetActive(false);
        }


    }

}
