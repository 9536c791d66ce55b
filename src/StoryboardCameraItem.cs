using Microsoft.Xna.Framework;

/// <summary>
/// Camera position and the X,Y it looks at for one storyboard keyframe; the target's Z comes from
/// the storyboard.
/// </summary>
public class StoryboardCameraItem
{
    private Vector3 m_cameraPosition;
    private Vector2 m_cameraTargetPosition;

    public Vector3 CameraPosition { get { return m_cameraPosition; } }
    public Vector2 CameraTargetPosition { get { return m_cameraTargetPosition; } }

    public StoryboardCameraItem(Vector3 cameraPosition, Vector2 cameraTargetPosition)
    {
        m_cameraPosition = cameraPosition;
        m_cameraTargetPosition = cameraTargetPosition;
    }
}
