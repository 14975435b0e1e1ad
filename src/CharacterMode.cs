// Who rides an OpponentController's bike: AI follows the track's waypoints.
public enum CharacterMode
{
    AI
}
