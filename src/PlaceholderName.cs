// Where in the game an ad is shown; the mediation server knows each by its number as sceneID.
public enum PlaceholderName
{
    None = 0,
    MainMenu = 1,
    ModeSelection = 2,
    LevelSelection = 3,
    VehicleSelection = 4,
    TrackSelection = 5,
    GamePlay = 6
}
