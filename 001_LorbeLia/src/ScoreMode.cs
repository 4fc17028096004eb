/// <summary>
/// How a level keeps its score; no level sets one yet.
/// </summary>
public enum ScoreMode
{
}
