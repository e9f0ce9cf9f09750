/*
 * A weapon panel whose unbought sub-panel is hidden as soon as the base Init has run.
 */
using UnityEngine.UI;

public class SingleWeaponPanel : WeaponPanel
{
    public override void Init()
    {
        base.Init();

        GetUnboughtPanel().Hide();
    }
}
