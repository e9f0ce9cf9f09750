
/// <summary>
/// Section heading entry that always reports it must show and, on Show, has Proxy place it in the
/// modules menu for Modules or the main store otherwise.
/// </summary>
public class StoreSection : StoreObject
{
    public StoreSectionType type;

    public StoreSection(StoreSectionType type)
    {
        this.type = type;
    }

    public override void Show()
    {

        if (type == StoreSectionType.Modules)
        {
            Proxy.instance.ShowStoreSectionInModulesMenu(type);
        } else
        {
            Proxy.instance.ShowStoreSectionInMenu(type);
        }
    }

    public override bool MustShow()
    {
        return true;
    }
}
