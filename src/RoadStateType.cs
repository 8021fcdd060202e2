public enum RoadStateType
{
    Broken,
    Normal,
    Fixed
}
