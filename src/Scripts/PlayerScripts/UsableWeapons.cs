public enum UsableWeapons { MAIN_BLOW_GUN = 4, SKILL = -2 }
