public enum ClassType { TANK = 1, ROGUE = 2, PALADIN = 3, THORN = 4 }
