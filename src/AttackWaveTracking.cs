/// <summary>
/// Per wave of the current level: attackers still alive, power-up chance and shield damage taken.
/// </summary>
public class AttackWaveTracking
{
    public int spawned;
    public int powerupchance;
    public int damage;
}
