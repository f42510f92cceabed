namespace Brinomex.Models;

/// <summary>
///     Where and how the camera bubble sits in a screen-and-camera recording.
/// </summary>
public class PIPConfiguration
{
    public PIPPosition Position { get; set; } = PIPPosition.BottomRight;
    public PIPSize Size { get; set; } = PIPSize.Medium;
    public PIPShape Shape { get; set; } = PIPShape.Circle;
}
