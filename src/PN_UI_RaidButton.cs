/*
 * Builds a raid entry as a PN_Button at the parent's right centre with no texture and zero size,
 * so everything seen comes from stacked image children. These are a scaled base holding a sample
 * picture and a backing plate with a text image. The constructors that take a parent build at
 * once; the parameterless one leaves button null until Create.
 */
using UnityEngine;

public class PN_UI_RaidButton {
    public PN_Button button;

    public PN_UI_RaidButton() { }

    public PN_UI_RaidButton(ZUIView tParant, float tDepth) {
        Create(tParant, tDepth);
    }

    public PN_UI_RaidButton(ZUIView tParant, float tDepth, string tName) {
        Create(tParant, tDepth, tName);
    }

    public PN_Button Create(ZUIView tParant, float tDepth) {
        // Default view name when none is given.
        return Create(tParant, tDepth, "Raid Button");
    }

    public PN_Button Create(ZUIView tParent, float tDepth, string tName) {
        // Each call replaces the stored button, so the field refers to the most recent one.
        button = tParent.AddView<PN_Button>(tName);
        button.AlignmentRightCenter();
        button.AnchorRightCenter();
        button.SetLocation(-100f, -50f);
        button.SetTexture(null);
        button.SetSize(0f, 0f);
        button.SetDepth(-10f);
        button.SetColor(0xffffffff);
        // Click handlers receive the identity "Shop" from this button.
        button.SetIdentity("Shop");

        ZUIImage buttonBase = button.AddView<ZUIImage>();
        buttonBase.AlignmentCenter();
        buttonBase.AnchorCenter();
        buttonBase.SetLocation(10f, -25f);
        buttonBase.SetScale(0.7f);
        buttonBase.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/2014_4_26/raid_back_2", typeof(Texture2D)) as Texture2D);
        buttonBase.SetDepth(-2f);

        ZUIImage base1 = buttonBase.AddView<ZUIImage>();
        base1.AlignmentCenter();
        base1.AnchorCenter();
        base1.SetLocation(10f, -20f);
        base1.SetScale(1f);
        base1.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/2014_4_26/raid_sample", typeof(Texture2D)) as Texture2D);
        base1.SetDepth(-2f);

        ZUIImage base1_back = buttonBase.AddView<ZUIImage>("back 1");
        base1_back.AlignmentCenterTop();
        base1_back.AnchorCenter();
        base1_back.SetLocation(0f, -20f);
        base1_back.SetScale(1.4f);
        base1_back.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/2014_4_26/raid_back_1", typeof(Texture2D)) as Texture2D);
        base1_back.SetDepth(0f);

        ZUIImage base1Text = base1_back.AddView<ZUIImage>("back 1 text");
        base1Text.AlignmentCenter();
        base1Text.AnchorCenter();
        base1Text.SetLocation(2f, -10f);
        base1Text.SetScale(0.7f);
        base1Text.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/2014_4_26/raid_appear_text", typeof(Texture2D)) as Texture2D);
        base1Text.SetDepth(-2f);

        // Returned and also kept in the button field.
        return button;
    }

}
