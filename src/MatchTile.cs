using UnityEngine;

/// <summary>
/// One tile on the grid: its shape, its cell and the power-up decal it shows.
/// </summary>
public class MatchTile : MonoBehaviour
{
    public MatchShapeModel model;
    public Vector2Int gridPos;
    public Sprite decal;

    public void setModel(MatchShapeModel newModel)
    {
        model = newModel;
        decal = null;
    }

    /// <summary>
    /// Shows the decal of the power-up that the tile's group would make; shapes without decals show none.
    /// </summary>
    public void setDecal(MatchShapeModel.PowerupType pup)
    {
        decal = null;
        if (!model.hasDecals)
        {
            return;
        }
        switch (pup)
        {
        case MatchShapeModel.PowerupType.RocketX:
        case MatchShapeModel.PowerupType.RocketY:
            decal = model.decalSpriteRocket;
            break;
        case MatchShapeModel.PowerupType.Bomb:
            decal = model.decalSpriteBomb;
            break;
        case MatchShapeModel.PowerupType.Spinner:
            decal = model.decalSpriteSpin;
            break;
        }
    }

    public Vector3 getPosition()
    {
        return transform.position;
    }
}
