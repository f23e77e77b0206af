// Stand-in for the Lobby scene file (level 0).
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Lobby()
    {
        var canvas = Canvas();
        var server = Make("ServerEntry", canvas, typeof(RectTransform), typeof(ListServer)).GetComponent<ListServer>();
        server.Name = "Local server";
        server.ServerIP = "127.0.0.1";
        server.LobbyPort = 25000;
        server.MaxConnections = 32;
        server.NameServer = Label("NameServer", server.transform);
        server.ServerPing = Label("ServerPing", server.transform);
        server.UsersOnServer = Label("UsersOnServer", server.transform);

        // Kept from the game when the lobby is loaded again.
        if (!GameInfo.Instance)
        {
            var info = Make("GameInfo", typeof(GameInfo)).GetComponent<GameInfo>();
            info.WeapoonImages = new[] { "Rifle", "Sniper", "DesertEagle", "Knife", "Hatchet", "Katana", "Shotgun", "Spas", "Grenade", "Bazooka", "Suicided" }
                .Select(n => new Sprite(n)).ToArray();
            info.ContraSkins = new Material[8];
            info.TerrorSkins = new Material[8];
            for (int i = 0; i < 8; i++)
            {
                info.ContraSkins[i] = new Material("Contra " + (PlayerSkin)i);
                info.TerrorSkins[i] = new Material("Terror " + (PlayerSkin)i);
            }
        }
        // LogIn loads the saved choices before Options shows them.
        Make("LogIn", typeof(LogIn));
        Make("PShop", typeof(PShop));
        Make("GoldAnalytics", typeof(GoldAnalytics));
        Make("MyStore", typeof(MyStore));
        Make("Advertiser", typeof(Advertiser));

        var main = Make("MainPanel", canvas, typeof(RectTransform), typeof(MainPanel)).GetComponent<MainPanel>();
        main.StatisticPanel = Panel("StatisticPanel", main.transform);
        main.StatisticPanel.transform.localScale = Vector3.zero;

        var lobby = Make("PLobby", canvas, typeof(RectTransform), typeof(PLobby)).GetComponent<PLobby>();
        lobby.ServersOrStorePanel = Panel("ServersOrStorePanel", lobby.transform);
        lobby.BackButton = ButtonObject("BackButton", lobby.transform).Inactive();
        lobby.ErrorWindow = Panel("ErrorWindow", lobby.transform).Inactive();
        lobby.ErrorText = Label("ErrorText", lobby.ErrorWindow.transform);

        var shop = Make("Shop", typeof(LobbyShop)).GetComponent<LobbyShop>();
        shop.ShopPanel = Panel("ShopPanel", canvas).Inactive();
        shop.CategoryButtons = Panel("CategoryButtons", shop.ShopPanel.transform);
        shop.ShopByPanel = Panel("ShopByPanel", shop.ShopPanel.transform).Inactive();
        shop.SelectButton = ButtonObject("SelectButton", shop.ShopByPanel.transform);
        shop.UnSelectButton = ButtonObject("UnSelectButton", shop.ShopByPanel.transform);
        shop.ShopUpgradePanel = Panel("ShopUpgradePanel", shop.ShopPanel.transform).Inactive();
        shop.NextButton = ButtonObject("NextButton", shop.ShopPanel.transform).Inactive();
        shop.PrevButton = ButtonObject("PrevButton", shop.ShopPanel.transform).Inactive();

        var models = Make("ShopModels").transform;
        foreach (var field in typeof(LobbyShop).GetFields())
            if (field.Name.EndsWith("ShopModel"))
                field.SetValue(shop, Make(field.Name, models).Inactive());

        shop.PlayerSkinPanel = Panel("PlayerSkinPanel", canvas).Inactive();
        shop.PlayerSkinName = Label("PlayerSkinName", shop.PlayerSkinPanel.transform);
        shop.BySkinButton = ButtonObject("BySkinButton", shop.PlayerSkinPanel.transform);
        Label("BySkinPrice", shop.BySkinButton.transform);
        shop.SelectSkinButton = ButtonObject("SelectSkinButton", shop.PlayerSkinPanel.transform);
        shop.UnSelectSkinButton = ButtonObject("UnSelectSkinButton", shop.PlayerSkinPanel.transform);
        shop.PlayerContra = Make("PlayerContra", typeof(SkinnedMeshRenderer)).Inactive();
        shop.PlayerTerror = Make("PlayerTerror", typeof(SkinnedMeshRenderer)).Inactive();
        shop.SkinContra = shop.PlayerContra.GetComponent<SkinnedMeshRenderer>();
        shop.SkinTerror = shop.PlayerTerror.GetComponent<SkinnedMeshRenderer>();
        shop.MainMenuSkin = Make("MainMenuPlayer", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();

        shop.GetMoreCoinsWindow = Panel("GetMoreCoinsWindow", canvas);
        shop.GetMoreCoinsWindow.transform.localScale = Vector3.zero;
        var reward = Panel("RewardedVideo", canvas).transform;
        shop.RewardedVideoActive = Panel("RewardedVideoActive", reward);
        shop.RewardedVideoInactive = Label("RewardedVideoInactive", reward);
        shop.RewardedVideoInactive.gameObject.SetActive(false);
        shop.RewarderVideoAvalCoin = Make("RewarderVideoAvalCoin", reward, typeof(RectTransform), typeof(Button), typeof(Animator));
        shop.RewarderVideoAvalButton = ButtonObject("RewarderVideoAvalButton", reward);
        shop.RewardedVideoAvalTimer = Label("RewardedVideoAvalTimer", reward, "Take!");
        shop.RewarderVideoAvalButton2 = ButtonObject("RewarderVideoAvalButton2", shop.GetMoreCoinsWindow.transform);
        shop.RewardedVideoAvalTimer2 = Label("RewardedVideoAvalTimer2", shop.GetMoreCoinsWindow.transform, "Take!");
        shop.GoldRevenueGO = Panel("GoldRevenue", canvas).Inactive();
        Label("GoldRevenueText", shop.GoldRevenueGO.transform);

        var lang = Make("MenuLang", typeof(MenuLang)).GetComponent<MenuLang>();
        var options = Make("Options", canvas, typeof(RectTransform), typeof(Options)).GetComponent<Options>();
        var o = options.transform;
        options.OptionsButton = ButtonObject("OptionsButton", canvas);
        options.ApplyChangesText = Label("ApplyChangesText", o, "CHANGES APPLY AFTER A RESTART").gameObject;
        lang.Captions = new[] { "OptionsTitle", "SensitivityCaption", "SoundCaption", "ShadowsCaption", "CloudsCaption", "TextureCaption", "RegionCaption" }
            .Select(n => Label(n, o)).ToArray();
        options.OptionsLookSensevitySlider = Wired<Slider>("SensitivitySlider", o, options, "ChangeSensetive");
        options.OptionsLookSensevitySlider.minValue = 1;
        options.OptionsLookSensevitySlider.maxValue = 20;
        options.SoundToggle = Wired<Toggle>("SoundToggle", o, options, "SoundOnOff");
        options.ShadowsToggle = Wired<Toggle>("ShadowsToggle", o, options, "ShadowsOnOff");
        options.CloudsToggle = Wired<Toggle>("CloudsToggle", o, options, "CloudsOnOff");
        options.OptionsLookSensevitySliderValue = Label("SensitivityValue", o);
        options.OptionsSoundMusicTextValue = Label("SoundValue", o);
        options.ShadowsOnOffText = Label("ShadowsValue", o);
        options.CloudsOnOffText = Label("CloudsValue", o);
        options.NameTextureOfMap = Label("TextureName", o);
        options.RegionValueText = Label("RegionValue", o);
        options.AllTextures = new Texture[] { new Texture2D("Blocks"), new Texture2D("BlocksWinter"), new Texture2D("BlocksDesert") };
        options.SceneObject = Make("MapPreview", typeof(MeshRenderer));
        options.SceneObject.GetComponent<MeshRenderer>().sharedMaterial = new Material("Chunk");
    }

    static GameObject Panel(string name, Transform parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(Image));
    }

    static GameObject ButtonObject(string name, Transform parent)
    {
        return Make(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
    }

    static T Wired<T>(string name, Transform parent, MonoBehaviour target, string method) where T : Component
    {
        var wire = Make(name, parent, typeof(RectTransform), typeof(T), typeof(ValueChanged)).GetComponent<ValueChanged>();
        wire.target = target;
        wire.method = method;
        return wire.GetComponent<T>();
    }

    /// <summary>
    /// The scene's On Value Changed of a slider or toggle: a drag moves the slider (a tenth a
    /// pixel), a click flips the toggle, then the handler is called, as Unity's UI does.
    /// </summary>
    public class ValueChanged : MonoBehaviour, IDragHandler, IPointerClickHandler
    {
        public MonoBehaviour target;
        public string method;

        /// <summary>
        /// Unity's Slider sets its value from where the pointer lies along its track and honours
        /// wholeNumbers, while this one only adds the horizontal movement.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            var slider = GetComponent<Slider>();
            // Example: a sensitivity slider at 19 dragged 25 pixels to the right gains 2.5 and is
            // clamped to its maximum of 20.
            slider.value = Mathf.Clamp(slider.value + eventData.delta.x / 10f, slider.minValue, slider.maxValue);
            // The handler runs even when the clamp leaves the value as it was, whereas Unity's
            // Slider raises On Value Changed only on a real change.
            target.SendMessage(method);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            var toggle = GetComponent<Toggle>();
            toggle.isOn = !toggle.isOn;
            // The handler gets no argument here, while Unity's Toggle passes the new state to its
            // On Value Changed event.
            target.SendMessage(method);
        }
    }
}
