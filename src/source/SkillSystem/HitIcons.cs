public enum HitIcons { SKILL = -2 }
