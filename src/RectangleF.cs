/// <summary>
/// Rectangle with float coordinates, Y growing downward, used for the minigames' walls, hitboxes
/// and camera.
/// </summary>
public struct RectangleF
{
    public float X;
    public float Y;
    public float Width;
    public float Height;

    public RectangleF(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// True only when the two overlap; rectangles that merely touch along an edge do not.
    /// </summary>
    public bool Intersects(RectangleF other)
    {
        return other.X < X + Width && X < other.X + other.Width &&
               other.Y < Y + Height && Y < other.Y + other.Height;
    }
}
