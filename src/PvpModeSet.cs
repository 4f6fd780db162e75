// The battle modes are one enum, PvPuiManager.PvpModeSet; the files that name it bare mean it too.
global using PvpModeSet = PvPuiManager.PvpModeSet;
