// Stand-in for XACT's bank builder that writes silent placeholder banks: the cue names.
// One cue per name the game plays (SoundManager.playSound / playBGM, Button.SFX_DOWN).
// Sfx cues go in sfx.xwb/sfx.xsb (category Default), music cues in music.xwb/music.xsb
// (category Music, looping forever).
namespace XactBanks
{
    static class Cues
    {
        public static readonly string[] Sfx =
        {
            "FX_Menu_buttonBack",
            "FX_Menu_buttonConfirm",
            "FX_Menu_mainRotate",
            "FX_Menu_tallySkills",
            "FX_Menu_briefPoints",
            "FX_Menu_summaryCaptain",
            "FX_User_cannon",
            "FX_inGame_bombs",
            "FX_inGame_shipSplitter",
            "FX_inGame_shipEscape",
            "FX_inGame_shipBonus",
            "FX_inGame_impactKill",
            "FX_inGame_impactKill_bomber",
            "FX_inGame_impactKill_boss",
            "FX_inGame_impactEnemy",
            "FX_inGame_impactGround",
            "FX_inGame_userBomb",
            "FX_inGame_shieldDown",
            "FX_inGame_shieldUp",
            "FX_inGame_supportShot",
            "FX_inGame_Boss1P2",
            "FX_inGame_Boss1P3",
            "FX_inGame_Boss2P2",
            "FX_inGame_Boss3_SkullDrop",
            "FX_inGame_Boss_Bombs",
            "Tutorial_Screen1",
            "Tutorial_Screen2",
            "Tutorial_Screen2PC",
            "Tutorial_Screen3",
            "Tutorial_Screen5",
        };

        public static readonly string[] Music =
        {
            "M_Menu_Intro",
            "M_Menu",
            "M_Credits",
            "M_Boss",
            "M_FinalBoss",
            "M_Stages1_9",
            "M_Stages11_19",
            "M_Stages21_29",
        };
    }
}
