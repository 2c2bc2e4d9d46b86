/*
 * Works the skin and trail tabs of the shop, then starts a level to see what the ball wears. Item
 * finds an entry by its index under the tab's scroll content, and Shows reads whether a child is
 * active in the hierarchy. Buy clicks the entry's clickButton and lets a frame pass. PlayNextLevel
 * clears the UI stack, presses play and takes PlayerBall from the newest scene root.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    private static Transform Item(string shop, int index)
    {
        return Find(shop + "/Scroll View/Viewport/Content").transform.GetChild(index);
    }

    private static bool Shows(Transform item, string child)
    {
        return item.Find(child).gameObject.activeInHierarchy;
    }

    private static void Buy(string shop, int index)
    {
        EngineHost.Pointer(Item(shop, index).Find("clickButton").gameObject, "click");
        Frames(1);
    }

    private static Transform PlayNextLevel()
    {
        UIManager.Instance.PopAll();
        Frames(1);
        Press("playButton");
        // The last root is taken to be the level that play just loaded.
        return EngineHost.Roots[EngineHost.Roots.Count - 1].transform.Find("PlayerBall");
    }

    [Fact]
    public void SkinsAreBoughtWornAndPutOnTheBall()
    {
        // 400 coins are below the 500 price, so the first buy fails. After 200 more coins the buy
        // leaves 100. The diamond skin costs 50 diamonds, so 60 becomes 10.
        User.ChangeCoin(400);
        User.ChangeDiamond(60);
        Press("shopButton");
        Assert.False(EffectShown);
        Assert.Equal(5, Find("SkinShop/Scroll View/Viewport/Content").transform.childCount);
        Assert.True(Shows(Item("SkinShop", 0), "selectIcon"));
        Assert.Equal("skin2", Item("SkinShop", 1).Find("skinSprite").GetComponent<Image>().sprite.name);
        Assert.Equal("500", Item("SkinShop", 1).Find("clickButton/priceText").GetComponent<Text>().text);
        Assert.True(Shows(Item("SkinShop", 1), "clickButton/coinIcon"));
        Assert.True(Shows(Item("SkinShop", 2), "clickButton/diamondIcon"));
        Assert.True(Shows(Item("SkinShop", 3), "clickButton/adIcon"));
        Assert.True(Shows(Item("SkinShop", 4), "clickButton/signText"));

        Buy("SkinShop", 1);
        Assert.Equal(400, User.Coin);
        User.ChangeCoin(200);
        Buy("SkinShop", 1);
        Assert.Equal(100, User.Coin);
        Assert.Equal("100", Label("Coin/Text"));
        Assert.True(Shows(Item("SkinShop", 1), "clickButton/selectText"));
        Assert.False(Shows(Item("SkinShop", 1), "clickButton/priceText"));
        Buy("SkinShop", 2);
        Assert.Equal(10, User.Diamond);

        // Clicking an owned skin wears it and moves the selected icon away from index 0.
        Buy("SkinShop", 1);
        Assert.True(Shows(Item("SkinShop", 1), "selectIcon"));
        Assert.True(Shows(Item("SkinShop", 0), "clickButton/selectText"));

        // Unlocking through the video makes the skin owned but not worn.
        Buy("SkinShop", 3);
        WatchVideo();
        Assert.True(Shows(Item("SkinShop", 3), "clickButton/selectText"));

        // The sign-in skin opens the sign panel in place of the shop.
        Buy("SkinShop", 4);
        Assert.Equal(UIType.UI_SIGN_PANEL, UIManager.Instance.PeekUi().type);
        Assert.Null(Find("SkinShop"));

        // The ball's material is the worn skin, skin2.
        Assert.Equal("skin2", PlayNextLevel().GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void TrailTabIsBuiltOnceAndItsTrailFollowsTheBall()
    {
        // Trail index 1 costs all 800 coins.
        User.ChangeCoin(800);
        Press("shopButton");
        Press("effectButton");
        Assert.Null(Find("SkinShop"));
        // The tab sprites swap between shopSelect and shopNoSelect on each switch.
        Assert.Equal("shopSelect", Find("effectButton").GetComponent<Image>().sprite.name);
        Assert.Equal("shopNoSelect", Find("skinButton").GetComponent<Image>().sprite.name);
        Press("skinButton");
        Assert.Equal("shopSelect", Find("skinButton").GetComponent<Image>().sprite.name);
        Press("effectButton");
        // After switching back and forth the trail list still has 5 entries, so it is not built
        // again.
        Assert.Equal(5, Find("TrailShop/Scroll View/Viewport/Content").transform.childCount);

        Buy("TrailShop", 1);
        Assert.Equal(0, User.Coin);
        Buy("TrailShop", 1);
        Assert.True(Shows(Item("TrailShop", 1), "selectIcon"));
        Assert.True(Shows(Item("TrailShop", 0), "clickButton/selectText"));
        Buy("TrailShop", 3);
        WatchVideo();
        Assert.True(Shows(Item("TrailShop", 3), "clickButton/selectText"));

        // The worn trail is attached to the ball as a clone.
        Assert.NotNull(PlayNextLevel().Find("trail2(Clone)"));
    }
}
