/// <summary>
/// A deck side; RegulValue builds its keys from the name ("volumeLeft", "volumeRight").
/// </summary>
public enum Sel
{
    Left,
    Right
}
