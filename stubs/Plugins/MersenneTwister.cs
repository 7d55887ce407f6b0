// Stand-in for the MT19937 random generator the battle code uses: the numbers come from the
// MathNet.Numerics package's MersenneTwister, so one seed gives one sequence on client and server.
public class MersenneTwister
{
    readonly MathNet.Numerics.Random.MersenneTwister m_Generator;

    public MersenneTwister() { m_Generator = new MathNet.Numerics.Random.MersenneTwister(); }
    public MersenneTwister(int seed) { m_Generator = new MathNet.Numerics.Random.MersenneTwister(seed); }

    /// <summary>A number from 0 up to, not including, maxValue.</summary>
    public int Next(int maxValue) => m_Generator.Next(maxValue);
}
