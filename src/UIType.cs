/// <summary>
/// The panels that UIManager opens; each names its prefab, Prefabs/UI/&lt;UIType&gt;.
/// </summary>
public enum UIType
{
    UI_MAIN,
    UI_ATM,
    UI_RANK,
    UI_CASH_CARD,
    UI_SHOP,
    UI_ROTARY,
    UI_GIFT_PACKAGE,
    UI_SIGN_PANEL,
    UI_GAME_OVER,
    UI_FINISH_LEVEL
}
