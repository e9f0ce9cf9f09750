
/// <summary>
/// Heading panel whose title comes from localization key STORE_SECTION_NAME_ plus the section type.
/// </summary>
public class StoreSectionPanel : IxdeniaBehaviour
{
    public void FetchTitle(StoreSectionType sectionType)
    {
        SetTextProInChild("TitleText", Localization.GetText("STORE_SECTION_NAME_" + sectionType));
    }
}
