/// <summary>
/// One row of LevelWaveData: a wave of a level and the tick it starts on.
/// </summary>
public class AttackLevelWave
{
    public int LevelID;
    public int StartSeconds;
    public int WavePattern;
    public int PowerUpChance;
    public int WaveColour;
    public int MaxSize;
}
