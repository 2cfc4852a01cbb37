using UnityEngine;

/// <summary>
/// Told of each group or blast that clears tiles, so that the game can score it.
/// </summary>
public interface IMatchScoreDelegate
{
    void scoreFill(int fills, MatchShapeModel.Type type, Vector3 atPos);
}
