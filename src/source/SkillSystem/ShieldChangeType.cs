public enum ShieldChangeType { INVINCIBILITY = 2 }
