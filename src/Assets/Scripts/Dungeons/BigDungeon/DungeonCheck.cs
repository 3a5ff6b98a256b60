public class DungeonCheck { public enum dungeons { BigDungeon = 1 } }
