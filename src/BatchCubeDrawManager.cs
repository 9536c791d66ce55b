using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/// <summary>
/// Gathers the vertices of a set of cubes once, and draws them in one textured triangle list.
/// </summary>
public class BatchCubeDrawManager
{
    VertexPositionNormalTexture[] m_vertices;
    Texture2D m_texture;

    public BatchCubeDrawManager(List<OptimizedCube> cubes, Texture2D texture)
    {
        List<VertexPositionNormalTexture> vertices = new List<VertexPositionNormalTexture>();
        foreach (OptimizedCube cube in cubes)
            vertices.AddRange(cube.Vertices());
        m_vertices = vertices.ToArray();
        m_texture = texture;
    }

    /// <summary>
    /// Uses the effect's own world matrix, lighting and texture switch, as the caller set them.
    /// </summary>
    public void Draw(GraphicsDevice graphicsDevice, BasicEffect effect, Matrix view, Matrix projection)
    {
        effect.View = view;
        effect.Projection = projection;
        effect.Texture = m_texture;

        foreach (EffectPass pass in effect.CurrentTechnique.Passes)
        {
            pass.Apply();
            graphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, m_vertices, 0, m_vertices.Length / 3);
        }
    }
}
