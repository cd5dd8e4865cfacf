// The first scene's shop and settings: the shop's tabs and items, the store's gem packs, the VIP dialog, the sound
// toggles, the rate dialog and the server address field, as blank placeholders with the game's components.
using UnityEngine;

public static partial class FirstScene
{
    static void Shop(GameManager gm)
    {
        // The shop: two tabs over a scrolled positioner holding the gem and avatar items.
        Make("shop/tabs/tab1", typeof(tk2dSprite), typeof(tabManagerSample));
        Make("shop/tabs/tab2", typeof(tk2dSprite), typeof(tabManagerSample));
        Make("shop/scroll/shopPositioner/gems");
        Make("shop/scroll/shopPositioner/avatars");
        Make("shop/scroll", typeof(tk2dUIScrollableArea));
        gm.shopItemPrefabs = Row("shopItem", new[] { typeof(ShopItemHandler) }, "gemCount", "title", "price", "discount", "lastPrice");
        Make("shopItem/sprite", typeof(tk2dSprite));
        Loaded("chestShopItem", typeof(ShopItemHandler));
        Loaded("avatarShopItem", typeof(ShopItemHandler));
        Make("avatarShopItem/sprite", typeof(tk2dSprite));
        Make("avatarShopItem/price", typeof(tk2dTextMesh));
        Make("avatarShopItem/discount", typeof(tk2dTextMesh));
        Loaded("avatarSelectItem", typeof(ShopItemHandler));
        Make("avatarSelectItem/sprite", typeof(tk2dSprite));
        Make("avatarsSelectionPos");
        // The store's gem packs (Soomla).
        Make("store", typeof(GameHandler));
        // The HUD's shield: the time a bought shield has left, and the button that buys one, moved away while it holds.
        Text("shield_text");
        Make("shield_buy_button");

        // The VIP dialog: the gem slider on its own camera, the level's bar, the level badge and the bonus table. It
        // starts off screen, where hideVipMenu sends it, and moves as showVipMenu and hideVipMenu set its place.
        GameObject vip = Dialog("vipDialogHolder");
        VIPDialogHandler handler = vip.GetComponent<VIPDialogHandler>();
        vip.GetComponent<positionHandler>().x = vip.GetComponent<ui_availibility_handler>().totalX = 0.5f;
        vip.GetComponent<positionHandler>().y = vip.GetComponent<ui_availibility_handler>().totalY = 5f;
        vip.GetComponent<ui_availibility_handler>().totalPosition = true;
        // Its camera draws the VIP layer (8) only, where the knob is, over the town and the HUD.
        Camera cam = Make("vipCam", typeof(Camera)).GetComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 100;
        cam.transform.position = new Vector3(144, 0, -10);
        cam.depth = 2;
        cam.cullingMask = 1 << 8;
        VIPSliderHandler slider = Make("vipDialogHolder/Handle", typeof(VIPSliderHandler), typeof(BoxCollider2D)).GetComponent<VIPSliderHandler>();
        slider.gameObject.layer = 8;
        slider.GetComponent<BoxCollider2D>().size = new Vector2(10, 10);
        slider.uiCam = cam;
        slider.transform.position = new Vector3(103, 0, 0);
        Make("vipDialogHolder/Handle/gemMax", typeof(tk2dTextMesh));
        Make("vipDialogHolder/Fill");
        Make("vipDialogHolder/Fill2");
        Make("vipDialogHolder/Logo Holder/Fill Bar", typeof(SpriteRenderer));
        Make("vipDialogHolder/gemCount", typeof(tk2dTextMesh));
        Make("vipDialogHolder/Add");
        Make("vipDialogHolder/gemIcon");
        handler.gemsCollection = Make("vipDialogHolder/gemsCollection");
        VipLevelUpHandler logo = Make("vipDialogHolder/vipLogo", typeof(VipLevelUpHandler)).GetComponent<VipLevelUpHandler>();
        handler.vipLogo = logo.gameObject;
        logo.pre = Make("vipDialogHolder/vipLogo/pre");
        Make("vipDialogHolder/vipLogo/pre/vip_logo", typeof(tk2dSprite));
        logo.bright = Make("vipDialogHolder/vipLogo/bright");
        Make("vipDialogHolder/vipLogo/bumm/stars_part", typeof(ParticleSystem));
        Make("vipDialogHolder/vipLogo/bumm/Logo/vip_logo", typeof(tk2dSprite), typeof(Animator));
        logo.bumm = Make("vipDialogHolder/vipLogo/bumm");
        logo.colors_pack = new Color[20];
        Make("VipDescriptionTxt", typeof(tk2dTextMesh));
        Make("VipDescriptionValues", typeof(tk2dTextMesh));

        // The settings dialog's toggles: each button carries displayMenu and soundButtonHandler, with its badge.
        Make("settingsDialog/sound/badge");
        Make("settingsDialog/sound", typeof(displayMenu), typeof(soundButtonHandler));
        Make("settingsDialog/music/badge");
        Make("settingsDialog/music", typeof(displayMenu), typeof(soundButtonHandler)).GetComponent<soundButtonHandler>().music = true;
        // The dialog that asks for a rating after the third win.
        Dialog("commentMe", typeof(yesNoHandler));
        // Where a player types the server's address.
        urlSetter setter = Make("urlSetter", typeof(urlSetter)).GetComponent<urlSetter>();
        setter.urlField = Make("urlSetter/url", typeof(UnityEngine.UI.InputField)).GetComponent<UnityEngine.UI.InputField>();
    }
}
