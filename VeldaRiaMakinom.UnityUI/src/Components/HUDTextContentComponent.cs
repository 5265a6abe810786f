/*
 * Text content HUD component that uses the shared HUD text settings type.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    [AddComponentMenu("Makinom/UI/HUD/Content/HUD Text Content")]
    public class HUDTextContentComponent : BaseHUDTextContentComponent<UI.HUDTextSettings>
    {
    }
}
