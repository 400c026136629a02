using System;

/// <summary>
/// How a level plays: the passes that complete it, and the pass counts at which the third and
/// fourth balls come in.
/// </summary>
[Serializable]
public class LevelConfig
{
    public int PassThroughRequired;
    public int ThirdBallAt;
    public int FourthBallAt;
}
