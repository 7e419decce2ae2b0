/// <summary>
/// The Tabs test reads Tab1's label from TabNames[0], so this order is the on-screen order.
/// </summary>
public static class LanguageTexts
{
    //Names of the tabs at the bottom of the home screen, from left to right
    public static string[] TabNames = { "SHOP", "BOOSTERS", "HOME", "PACKS", "DAILY" };

    //Texts for the seven days of the daily reward panel
    public static string[] PanelDailyReward_Panel_BaseContainer_User_Base_Text = { "DAY 1", "DAY 2", "DAY 3", "DAY 4", "DAY 5", "DAY 6", "DAY 7" };

    //Packs that ship with the game, set by PackScreenGenerator
    public static string[] PredefinedPacks;
}
