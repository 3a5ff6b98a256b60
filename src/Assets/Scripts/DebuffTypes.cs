public enum DebuffTypes { None = -2, PoisonDmg = -4, Flame = 0 }
