/// <summary>
/// The names of EventDispatcher's events.
/// </summary>
public class EventNameList
{
    /// <summary>
    /// A panel closes; the main menu shows its logo effect again.
    /// </summary>
    public const string EV_SHOW_MAIN_EFFECT = "EV_SHOW_MAIN_EFFECT";

    /// <summary>
    /// The gift package's cooldown starts; the main menu restarts its countdown.
    /// </summary>
    public const string EV_REFRESH_GIFT_PACKAGE_TIME = "EV_REFRESH_GIFT_PACKAGE_TIME";
}
