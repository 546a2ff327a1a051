/*
 * Unlocks platform achievements through Steamworks. An enum of eighteen game achievements maps,
 * through a static dictionary, to the API name strings that SteamUserStats expects. Callers pass
 * an enum value to DoAchievement, which does nothing until SteamManager reports it is initialized,
 * then sets the achievement and stores stats. No other state is kept beyond the name table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class AchievementsManager
{
    /// <summary>
    /// Values are numbered explicitly from 1 to 18, so reordering members keeps their numeric
    /// values. Only members that have an entry in AchievementNames can be unlocked.
    /// </summary>
    public enum Achievement
    {
        ResponsibilityStool = 1, // Обязанности и табурет
        FirstPrincess = 2, // Первая принцесса(TownCoffee)
        CallToAdventure = 3, // Зов приключений
        SecondPrincess = 4, // Вторая принцесса(FightInLift)
        InterworldRoad = 5, // Межмировая дорога
        MotherLeh = 6, // Матушка Лех
        KissingMagic = 7, // Поцелуй волшебница
        UnknownStory = 8, // Неведомая История(The Knight)
        KingOfBards = 9, // Король бардов
        Laziness = 10, // Лень(TaverneClosed)
        MadlensSong = 11, // Песнь матушки Лех(MadlensSong)
        FallOfAvarange = 12, // Падение Аваранга(TownOrk)
        Delivering = 13, // Доставка
        Farewell = 14, // Прощание
        NeitherSnowNorRain = 15, // Ни снег ни дождь
        WorldsRemnants = 16, // Останки миров
        PoorYorick = 17, // Бедный Йорик
        DontTouchGlowBottle = 18, // Не трогай светящуюся банку(Неиспользованная тыква)
    }

    /// <summary>
    /// Each value must match an achievement API name configured for the app. An enum value missing
    /// from this table only logs a warning in DoAchievement.
    /// </summary>
    public static Dictionary<Achievement, string> AchievementNames = new Dictionary<Achievement, string>
    {
        {Achievement.ResponsibilityStool, "RESPONSIBILITY_STOOL"},
        {Achievement.FirstPrincess, "FIRST_PRINCESS"},
        {Achievement.CallToAdventure, "CALL_TO_ADVENTURE"},
        {Achievement.SecondPrincess, "SECOND_PRINCESS"},
        {Achievement.InterworldRoad, "INTERWORLD_ROAD"},
        {Achievement.MotherLeh, "MOTHER_LEH"},
        {Achievement.KissingMagic, "KISSING_MAGIC"},
        {Achievement.UnknownStory, "UNKNOWN_STORY"},
        {Achievement.KingOfBards, "KING_OF_BARDS"},
        {Achievement.Laziness, "LAZINESS"},
        {Achievement.MadlensSong, "MADLENS_SONG"},
        {Achievement.FallOfAvarange, "FALL_OF_AVARANGE"},
        {Achievement.Delivering, "DELIVERING"},
        {Achievement.Farewell, "FAREWELL"},
        {Achievement.NeitherSnowNorRain, "NEITHER_SNOW_NOR_RAIN"},
        {Achievement.WorldsRemnants, "WORLDS_REMNANTS"},
        {Achievement.PoorYorick, "POOR_YORICK"},
        {Achievement.DontTouchGlowBottle, "DONT_TOUCH_THE_GLOW_BOTTLE"},
    };

    public static void DoAchievement(Achievement achievement)
    {
        // If Steam is not initialized, the call returns without logging, so an achievement earned
        // at that point is not recorded.
        if (!SteamManager.Initialized) return;
        if (AchievementNames.ContainsKey(achievement))
        {
            string achievementName = AchievementNames[achievement];
            if (String.IsNullOrEmpty(achievementName))
            {
                Debug.LogWarningFormat("Achievement '{0}' name IsNullOrEmpty", achievement);
            }
            else
            {
                Steamworks.SteamUserStats.SetAchievement(achievementName);
            }
            // Stats are stored whenever the enum value is in the table, including when the name
            // was empty and no achievement was set.
            Steamworks.SteamUserStats.StoreStats();
        }
        else
        {
            Debug.LogWarningFormat("Achievement '{0}' not found", achievement);
        }
    }
}
